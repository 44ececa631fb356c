// Stand-in for the Windows Shell's COM object Shell.Application, which Mono cannot create.
// It holds only what FolderAnalyser calls: NameSpace, ParseName and GetDetailsOf, whose
// column 27 gives a media file's length, read from the file itself by TagLibSharp.

namespace Shell
{
    public class Application
    {
        public Folder NameSpace(string folder) => new Folder(folder);
    }

    public class Folder
    {
        private readonly string folder;

        public Folder(string folder) { this.folder = folder; }

        public string ParseName(string fileName) => System.IO.Path.Combine(folder, fileName);

        public string GetDetailsOf(string item, int column)
        {
            // Only column 27 is filled here, unlike the Windows Shell.
            if (column != 27) return "";
            try
            {
                using (var file = TagLib.File.Create(item))
                    return file.Properties.Duration.ToString(@"hh\:mm\:ss");
            }
            catch { return ""; }
        }
    }
}
