// Stand-in for Windows Script Host (IWshRuntimeLibrary, a Windows COM server), which Mono does not have.
// It holds only the members that ShortcutManager calls. Save() writes the shortcut's fields as text
// to the file at its path; it does not make a real Windows .lnk file.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary {
    public interface IWshShell {
        object CreateShortcut(string pathLink);
    }

    public class IWshShell_Class : IWshShell {
        public object CreateShortcut(string pathLink) {
            return new IWshShortcut_Class(pathLink);
        }
    }

    public interface IWshShortcut {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        string Hotkey { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class IWshShortcut_Class : IWshShortcut {
        private readonly string _pathLink;

        public IWshShortcut_Class(string pathLink) {
            _pathLink = pathLink;
        }

        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public string Hotkey { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save() {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TargetPath=" + TargetPath);
            sb.AppendLine("Arguments=" + Arguments);
            sb.AppendLine("WorkingDirectory=" + WorkingDirectory);
            sb.AppendLine("Hotkey=" + Hotkey);
            sb.AppendLine("WindowStyle=" + WindowStyle);
            sb.AppendLine("Description=" + Description);
            sb.AppendLine("IconLocation=" + IconLocation);
            File.WriteAllText(_pathLink, sb.ToString());
        }
    }
}
