// Stand-in for java.util.zip of J#'s class library (not served): a zip file and an entry, each
// known by its name, as the program's ZipUtils hands them around. The zip work itself is done by
// ZipUtils on System.IO.Compression.
namespace java.util.zip
{
    public class ZipFile
    {
        private readonly string name;

        public ZipFile(string name)
        {
            this.name = name;
        }

        public string getName()
        {
            return name;
        }
    }

    public class ZipEntry
    {
        private readonly string name;

        public ZipEntry(string name)
        {
            this.name = name;
        }

        public string getName()
        {
            return name;
        }
    }
}
