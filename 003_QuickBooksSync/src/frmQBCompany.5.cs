using System;
using System.Windows.Forms;
using QBHelpers;
using think.ExtendMethods;

namespace QuickBooksSync {
    public partial class frmQBCompany : System.Windows.Forms.Form {
        /// <summary>
        /// One shared instance for the whole form type, so every caller reports into the same
        /// progress state.
        /// </summary>
        public static Progress progress = new Progress();
    }
}
