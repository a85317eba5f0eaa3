// Stand-in for Microsoft Excel's interop library: an application that opens a workbook in a plain
// window (see DocumentWindow.cs), raises WorkbookOpen and WorkbookBeforeClose, and keeps the
// Enabled state of its command bars.
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);

    /// <summary>The members an Excel object reaches its application through.</summary>
    public class _Application
    {
        private readonly CommandBars commandBars = new CommandBars();

        public Application Application
        {
            get { return (Application)this; }
        }

        public CommandBars CommandBars
        {
            get { return commandBars; }
        }
    }

    public class Application : _Application
    {
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; private set; }

        public Workbook ActiveWorkbook { get; internal set; }

        internal void Opened(Workbook wb)
        {
            ActiveWorkbook = wb;
            WorkbookOpen?.Invoke(wb);
        }

        internal bool BeforeClose(Workbook wb)
        {
            bool cancel = false;
            WorkbookBeforeClose?.Invoke(wb, ref cancel);
            return cancel;
        }
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public Workbook Open(string Filename)
        {
            Workbook wb = new Workbook(application, Filename);
            application.Opened(wb);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly DocumentWindow window;

        internal Workbook(Application application, string fileName)
        {
            Application = application;
            window = new DocumentWindow("EXCEL", fileName, () => application.BeforeClose(this));
        }

        public Application Application { get; private set; }

        /// <summary>
        /// This stub ignores all three arguments; in Excel, SaveChanges decides whether the
        /// workbook is saved before it closes, and Filename names the file it is saved under.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            window.CloseDocument(() => Application.BeforeClose(this));
        }
    }
}
