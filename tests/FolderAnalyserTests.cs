/*
 * These xUnit tests drive a shown FolderAnalyser form through reflection on its private fields and
 * methods, each test working in its own random temp folder. SelectFolder plays the folder pick by
 * storing every file path and filling the extension tree. DeepScan must follow it: it ticks
 * extensions, runs the scan handler, pumps messages until the scan button is enabled again, then
 * flattens the grid into one string.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FolderAnalyser.Tests
{
    public class FolderAnalyserTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder, which
        /// Dispose deletes recursively.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly FolderAnalyser form;

        public FolderAnalyserTests()
        {
            // Set before the form is created, so the form's work on this thread sees a WinForms
            // context rather than none.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            form = new FolderAnalyser();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A wrong name makes GetField return null, so the test fails with a
        /// NullReferenceException.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(FolderAnalyser).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private void Call(string name, params object[] args) => typeof(FolderAnalyser).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        /// <summary>
        /// Names may hold a subfolder, such as "sub/b.MKV", which is created first; the file is
        /// size zero bytes.
        /// </summary>
        private string Write(string name, int size)
        {
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        // What btnAddFolder_Click does once its FolderBrowserDialog gives the test's folder
        private TreeNodeCollection SelectFolder()
        {
            string[] paths = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
            typeof(FolderAnalyser).GetField("foundPaths", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, paths);
            // "sub/b.MKV" becomes "MKV"; Distinct keeps repeated extensions, such as two PNG
            // files, to one tree entry.
            Call("PopulateCategoryTree", paths.Select(p => Path.GetExtension(p).ToUpper().Trim('.')).Distinct().ToList());
            return Field<TreeView>("treeExtensions").Nodes;
        }

        private string DeepScan(params string[] extensions)
        {
            // Only extension nodes are set; category nodes stay unchecked.
            foreach (TreeNode parent in SelectFolder())
                foreach (TreeNode child in parent.Nodes) child.Checked = extensions.Contains(child.Text);
            Call("btnStartDeepScan_Click", null, EventArgs.Empty);
            // Waits at most about 10 seconds (1000 × 10 ms); the last DoEvents runs whatever was
            // still queued.
            for (int i = 0; i < 1000 && !Field<Button>("btnStartDeepScan").Enabled; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Application.DoEvents();
            var grid = Field<DataGridView>("dataGridView1");
            // Cells are joined by "|" and rows by a space, plus " with Actual" when the ActualDur
            // column shows.
            return string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))))
                + (grid.Columns["ActualDur"].Visible ? " with Actual" : "");
        }

        [Fact]
        public void StartShowsIconEmptyTreeAndFiveColumns()
        {
            Assert.NotNull(form.Icon);
            Assert.Empty(Field<TreeView>("treeExtensions").Nodes);
            Assert.Equal(new[] { "Type", "Files", "Total Size", "Total Duration", "Actual Total Duration" },
                Field<DataGridView>("dataGridView1").Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        }

        [Fact]
        public void SelectFolderSortsExtensionsIntoCategories()
        {
            Write("a.mp4", 1); Write("sub/b.MKV", 1); Write("c.jpg", 1); Write("d.xyz", 1);

            var tree = SelectFolder().Cast<TreeNode>().Select(n => n.Text + ":" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text)));

            Assert.Equal(new[] { "VIDEOS:MP4,MKV", "IMAGES:JPG", "OTHERS:XYZ" }, tree);
        }

        [Fact]
        public void UserCheckOfCategoryChecksItsExtensions()
        {
            Write("a.mp4", 1); Write("b.mkv", 1);
            TreeNode videos = SelectFolder()[0];

            // Setting Checked in code does not cascade to the extensions.
            videos.Checked = true;
            Assert.All(videos.Nodes.Cast<TreeNode>(), n => Assert.False(n.Checked));

            // Only the handler, called with a ByMouse action, ticks the children.
            Call("TreeExtensions_AfterCheck", null, new TreeViewEventArgs(videos, TreeViewAction.ByMouse));
            Assert.All(videos.Nodes.Cast<TreeNode>(), n => Assert.True(n.Checked));
        }

        [Fact]
        public void DeepScanSumsCheckedExtensionsAndDuplicates()
        {
            // 2 << 20 is 2 MB. Two PNGs give 4 MB and one TXT 1 MB, so the total is 5 MB. The EXE
            // is left unchecked, and the second one.png counts as one 2 MB duplicate.
            Write("one.png", 2 << 20); Write("sub/one.png", 2 << 20); Write("doc.txt", 1 << 20); Write("skip.exe", 4 << 20);

            Assert.Equal("PNG|2|4.00 MB|-|- TXT|1|1.00 MB|-|- with Actual", DeepScan("PNG", "TXT"));
            string summary = Field<TextBox>("txtSummary").Text;
            Assert.Contains("Total Size of Selected Files : 5.00 MB", summary);
            Assert.Contains("Total Images: 2 (4.00 MB)", summary);
            Assert.Contains("Total Duplicate Files: 1 (2.00 MB)", summary);
        }

        [Fact]
        public void DeepScanReadsMediaDurationsThroughShellStandIn()
        {
            using (var wav = new BinaryWriter(File.Create(Path.Combine(folder, "tone.wav"))))
            {
                // Mono 8-bit PCM at 8000 bytes per second with 24000 data bytes makes 3 seconds of
                // audio.
                wav.Write("RIFF".ToCharArray()); wav.Write(36 + 24000); wav.Write("WAVEfmt ".ToCharArray());
                wav.Write(16); wav.Write((short)1); wav.Write((short)1); wav.Write(8000); wav.Write(8000); wav.Write((short)1); wav.Write((short)8);
                wav.Write("data".ToCharArray()); wav.Write(24000); wav.Write(new byte[24000]);
            }
            // Writing size 0 creates the sub folder first. Two copies give 6 s in total and 3 s
            // actual, and 2 × 24044 bytes shows as 0.05 MB.
            File.Copy(Path.Combine(folder, "tone.wav"), Write("sub/tone.wav", 0), true);
            Environment.SetEnvironmentVariable("FOLDERANALYSER_SHELL", "Shell.Application, Shell");
            try
            {
                Assert.Equal("WAV|2|0.05 MB|0h 0m 6s|0h 0m 3s with Actual", DeepScan("WAV"));
                Assert.Contains("| Total Duration: 0h 0m 6s", Field<TextBox>("txtSummary").Text);
            }
            finally { Environment.SetEnvironmentVariable("FOLDERANALYSER_SHELL", null); }
        }
    }
}
