// Stand-in for Microsoft Word's interop library: an application that opens a document in a plain
// window (see DocumentWindow.cs) and raises DocumentBeforeClose when the document closes.
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

    public class Application
    {
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }

        internal bool BeforeClose(Document doc)
        {
            bool cancel = false;
            DocumentBeforeClose?.Invoke(doc, ref cancel);
            return cancel;
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        public Document Open(ref object FileName)
        {
            return new Document(application, (string)FileName);
        }
    }

    public class Document
    {
        private readonly Application application;
        private readonly DocumentWindow window;

        internal Document(Application application, string fileName)
        {
            this.application = application;
            window = new DocumentWindow("WINWORD", fileName, () => application.BeforeClose(this));
        }

        /// <summary>
        /// This stub ignores the three arguments; in Word, SaveChanges decides whether changes are
        /// saved, prompted for or discarded.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            window.CloseDocument(() => application.BeforeClose(this));
        }
    }
}
