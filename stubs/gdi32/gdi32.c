/* Stand-in for Gdi32.dll's CreateRoundRectRgn, the one Win32 call the forms make. Under Mono a
   region handle is a libgdiplus GpRegion, which Region.FromHrgn wraps, so this builds the rectangle
   with rounded corners as one. The program's build compiles it with gcc into libgdi32.so, and the <dllmap>
   in its App.config sends Gdi32.dll there. */
typedef struct GpPath GpPath;
typedef struct GpRegion GpRegion;

int GdipCreatePath(int fillMode, GpPath **path);
int GdipAddPathArcI(GpPath *path, int x, int y, int width, int height, float startAngle, float sweepAngle);
int GdipClosePathFigure(GpPath *path);
int GdipCreateRegionPath(GpPath *path, GpRegion **region);
int GdipDeletePath(GpPath *path);

GpRegion *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    GpPath *path = 0;
    GpRegion *region = 0;
    if (GdipCreatePath(0, &path) != 0)
        return 0;
    GdipAddPathArcI(path, left, top, widthEllipse, heightEllipse, 180, 90);
    GdipAddPathArcI(path, right - widthEllipse, top, widthEllipse, heightEllipse, 270, 90);
    GdipAddPathArcI(path, right - widthEllipse, bottom - heightEllipse, widthEllipse, heightEllipse, 0, 90);
    GdipAddPathArcI(path, left, bottom - heightEllipse, widthEllipse, heightEllipse, 90, 90);
    GdipClosePathFigure(path);
    GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    return region;
}
