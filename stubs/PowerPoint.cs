// Stand-in for Microsoft PowerPoint's interop library: an application that shows a presentation
// in a plain window (see DocumentWindow.cs). Closing the window ends the show (SlideShowEnd);
// Close() closes the presentation (PresentationClose).
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);

    public class Application
    {
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;

        public Application()
        {
            Presentations = new Presentations(this);
        }

        public Presentations Presentations { get; private set; }

        internal bool Closed(Presentation pres, bool showEnded)
        {
            if (showEnded)
                SlideShowEnd?.Invoke(pres);
            else
                PresentationClose?.Invoke(pres);
            return false;
        }
    }

    public class Presentations
    {
        private readonly Application application;

        internal Presentations(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// This stub takes only the file name and always shows a window; PowerPoint's Open also has
        /// optional ReadOnly, Untitled and WithWindow arguments.
        /// </summary>
        public Presentation Open(string FileName)
        {
            return new Presentation(application, FileName);
        }
    }

    public class Presentation
    {
        private readonly Application application;
        private readonly DocumentWindow window;

        internal Presentation(Application application, string fileName)
        {
            this.application = application;
            window = new DocumentWindow("POWERPNT", fileName, () => application.Closed(this, true));
        }

        public void Close()
        {
            window.CloseDocument(() => application.Closed(this, false));
        }
    }
}
