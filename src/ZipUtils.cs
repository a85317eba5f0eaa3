using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using java.util.zip;
using ZipFile = java.util.zip.ZipFile;

namespace BellaZa
{
    /// <summary>Tells whether an entry of a package takes part in an extraction or is kept by an update.</summary>
    public delegate bool FilterEntryMethod(ZipEntry entry);

    /// <summary>The package's zip work, on System.IO.Compression.</summary>
    public static class ZipUtils
    {
        public static ZipFile CreateEmptyZipFile(string path)
        {
            using (new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
            }
            return new ZipFile(path);
        }

        /// <summary>
        /// Keeps the entries the filter passes (all of them when it is null) and adds the new files,
        /// each under its file name, in place of an entry of that name.
        /// </summary>
        public static ZipFile UpdateZipFile(ZipFile file, FilterEntryMethod filter, string[] newFiles)
        {
            List<string> names = new List<string>();
            foreach (string path in newFiles ?? new string[0])
                names.Add(Path.GetFileName(path));
            using (ZipArchive zip = new ZipArchive(new FileStream(file.getName(), FileMode.Open, FileAccess.ReadWrite), ZipArchiveMode.Update))
            {
                foreach (ZipArchiveEntry entry in new List<ZipArchiveEntry>(zip.Entries))
                {
                    if ((filter != null && !filter(new ZipEntry(entry.FullName))) || names.Contains(entry.FullName))
                        entry.Delete();
                }
                for (int i = 0; i < names.Count; i++)
                {
                    using (Stream to = zip.CreateEntry(names[i]).Open())
                    using (Stream from = File.OpenRead(newFiles[i]))
                        from.CopyTo(to);
                }
            }
            return file;
        }

        public static void ExtractZipFile(ZipFile file, string dir, FilterEntryMethod filter)
        {
            Extract(file, dir, entry => filter == null || filter(entry));
        }

        /// <summary>Extracts the entry called name, when the filter (if any) passes it.</summary>
        public static void ExtractXmlFile(ZipFile file, string dir, FilterEntryMethod filter, string name)
        {
            Extract(file, dir, entry => entry.getName() == name && (filter == null || filter(entry)));
        }

        private static void Extract(ZipFile file, string dir, Predicate<ZipEntry> wanted)
        {
            Directory.CreateDirectory(dir);
            using (ZipArchive zip = new ZipArchive(File.OpenRead(file.getName()), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (!wanted(new ZipEntry(entry.FullName)))
                        continue;
                    using (Stream from = entry.Open())
                    using (Stream to = File.Create(Path.Combine(dir, entry.FullName)))
                        from.CopyTo(to);
                }
            }
        }
    }
}
