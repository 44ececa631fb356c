/*
 * Lets the user pick a folder, lists every readable file beneath it, and offers the found
 * extensions as a checkable tree sorted into fixed categories. A deep scan then reads each checked
 * file's size in parallel, plus a shell-reported duration for video and audio extensions, and adds
 * one record per file to a shared concurrent bag. A one-second UI timer and the end of the scan
 * both rebuild a per-extension grid and a text summary from a snapshot of that bag. Files that
 * match on name, size, extension and duration count as duplicates, and the first of each set
 * counts as the original.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Text;

namespace FolderAnalyser
{
    public partial class FolderAnalyser : Form
    {
        /// <summary>
        /// Every file path found by the last folder selection, which the deep scan filters. It
        /// stays null until a folder is chosen, and the scan button is only enabled after it is
        /// filled.
        /// </summary>
        private string[] foundPaths;
        /// <summary>
        /// Filled from many threads at once by the parallel scan and read by RefreshUI as
        /// snapshots. A new bag replaces it at the start of each scan, so results do not carry over
        /// between scans.
        /// </summary>
        private ConcurrentBag<FileData> allFiles = new ConcurrentBag<FileData>();
        /// <summary>
        /// Extensions are upper case without dots, matching how extensions are normalised
        /// elsewhere. "OTHERS" has no entries and instead collects every extension absent from all
        /// other lists. VIDEOS and AUDIOS also decide which files get a duration lookup.
        /// </summary>
        Dictionary<string, string[]> categories = new Dictionary<string, string[]> {
        { "VIDEOS", new[] { "MP4", "MKV", "AVI", "MOV", "WMV", "FLV", "WEBM", "MPEG", "3GP" } },
        { "IMAGES", new[] { "JPG", "JPEG", "PNG", "GIF", "BMP", "WEBP", "TIFF" } },
        { "AUDIOS", new[] { "MP3", "WAV", "AAC", "FLAC", "OGG", "WMA", "M4A" } },
        { "DESIGNING", new[] { "SVG", "CDR", "PSD", "AI", "EPS", "INDD" } },
        { "PROJECT FILES", new[] { "VEG", "PRPROJ", "AEP", "FCP", "RESOLVE" } },
        { "PROGRAMS", new[] { "EXE", "MSI", "BAT", "COM" } },
        { "OTHERS", new string[] { } }
    };

        /// <summary>
        /// These controls are created and laid out in InitializeComponent.
        /// </summary>
        private Button btnAddFolder;
        private Button btnStartDeepScan;
        private TreeView treeExtensions;
        private DataGridView dataGridView1;
        private TextBox txtSummary;
        private ProgressBar progressBar1;
        private Label lblFolderPath;
        private Label lblPercentage;

        public FolderAnalyser()
        {
            InitializeComponent();
            // SetupGrid must follow InitializeComponent because it configures the grid that method
            // creates.
            SetupGrid();
            treeExtensions.AfterCheck += TreeExtensions_AfterCheck;
        }

        /// <summary>
        /// Column names matter: RefreshUI looks up "ActualDur" by name, and rows are added with
        /// five values in this column order.
        /// </summary>
        private void SetupGrid()
        {
            dataGridView1.Rows.Clear();
            dataGridView1.Columns.Clear();
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.Columns.Add("Ext", "Type");
            dataGridView1.Columns.Add("Count", "Files");
            dataGridView1.Columns.Add("Size", "Total Size");
            dataGridView1.Columns.Add("TotalDur", "Total Duration");
            dataGridView1.Columns.Add("ActualDur", "Actual Total Duration");
            // Enable Double Buffering for smooth scrolling
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                           ?.SetValue(dataGridView1, true, null);
        }

        private async void btnAddFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    lblFolderPath.Text = "Scanning Path: " + fbd.SelectedPath;
                    treeExtensions.Nodes.Clear();
                    txtSummary.Clear();

                    // Every file below dir, leaving out the folders that can't be read
                    IEnumerable<string> ListFiles(string dir)
                    {
                        // Files come before subfolders. A folder that throws
                        // UnauthorizedAccessException contributes nothing, while its readable
                        // siblings are still listed.
                        try { return Directory.GetFiles(dir, "*.*").Concat(Directory.GetDirectories(dir).SelectMany(ListFiles)); }
                        catch (UnauthorizedAccessException) { return Enumerable.Empty<string>(); }
                    }
                    // The recursive listing runs off the UI thread, and the await resumes on it so
                    // the tree can be filled afterwards.
                    foundPaths = await Task.Run(() => ListFiles(fbd.SelectedPath).ToArray());
                    // Extensions are upper-cased with the dot trimmed, e.g. "clip.mp4" gives
                    // "MP4". Files with no extension are left out, so they can never be selected.
                    List<string> extensions = foundPaths.Select(p => Path.GetExtension(p).ToUpper().Trim('.'))
                                                        .Where(ext => !string.IsNullOrEmpty(ext))
                                                        .Distinct().ToList();

                    PopulateCategoryTree(extensions);
                    btnStartDeepScan.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Adds one parent node per category with a child node per matching extension. A category
        /// with no matches is not added.
        /// </summary>
        private void PopulateCategoryTree(List<string> exts)
        {
            foreach (var cat in categories)
            {
                TreeNode parent = new TreeNode(cat.Key);
                // OTHERS takes the extensions found in no category list. Its own list is empty, so
                // it adds nothing to that check.
                var matches = cat.Key == "OTHERS"
                    ? exts.Where(e => !categories.Values.SelectMany(v => v).Contains(e))
                    : exts.Where(e => cat.Value.Contains(e));

                foreach (var m in matches) parent.Nodes.Add(new TreeNode(m));
                if (parent.Nodes.Count > 0) treeExtensions.Nodes.Add(parent);
            }
            treeExtensions.ExpandAll();
        }

        private void TreeExtensions_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only user clicks cascade to the children. Setting child.Checked here raises
            // AfterCheck again with Action Unknown, which this test ignores, so the cascade stops
            // after one level.
            if (e.Action != TreeViewAction.Unknown)
            {
                foreach (TreeNode child in e.Node.Nodes) child.Checked = e.Node.Checked;
            }
        }

        private async void btnStartDeepScan_Click(object sender, EventArgs e)
        {
            List<string> selectedExts = new List<string>();
            // Only child extension nodes count. Checking a parent selects its children through
            // TreeExtensions_AfterCheck.
            foreach (TreeNode parent in treeExtensions.Nodes)
                foreach (TreeNode child in parent.Nodes)
                    if (child.Checked) selectedExts.Add(child.Text);

            if (selectedExts.Count == 0) { MessageBox.Show("Select at least one extension!"); return; }

            allFiles = new ConcurrentBag<FileData>();
            // Uses the same normalisation as the tree, so a path is kept when its extension text
            // equals a checked node.
            string[] filteredPaths = foundPaths.Where(p => selectedExts.Contains(Path.GetExtension(p).ToUpper().Trim('.'))).ToArray();

            // Disabling the button keeps a second scan from starting while one runs and replacing
            // the shared bag.
            btnStartDeepScan.Enabled = false;
            await RunDeepProcess(filteredPaths);
            btnStartDeepScan.Enabled = true;
        }

        /// <summary>
        /// Worker threads share progress through count, which they raise with Interlocked and which
        /// the UI timer reads once a second.
        /// </summary>
        private async Task RunDeepProcess(string[] paths)
        {
            int totalFiles = paths.Length;
            progressBar1.Maximum = totalFiles;
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            lblPercentage.Visible = true;

            int count = 0;
            // Timer to refresh UI every 1 second
            System.Windows.Forms.Timer uiTimer = new System.Windows.Forms.Timer { Interval = 1000 };
            uiTimer.Tick += (s, ev) => {
                progressBar1.Value = Math.Min(count, progressBar1.Maximum);
                // Guards against division by zero when no path matched. For example, 37 of 300
                // files shows "12% Completed".
                if (totalFiles > 0)
                    lblPercentage.Text = string.Format("{0:0}% Completed", ((double)count / totalFiles * 100.0));
                RefreshUI();
            };
            uiTimer.Start();

            await Task.Run(() => {
                // Each file is handled on its own. Any exception drops that file's record, but
                // count still advances, so progress reaches the total.
                Parallel.ForEach(paths, path => {
                    try
                    {
                        var info = new FileInfo(path);
                        string ext = info.Extension.ToUpper().Trim('.');
                        TimeSpan duration = TimeSpan.Zero;

                        if (categories["VIDEOS"].Contains(ext) || categories["AUDIOS"].Contains(ext))
                        {
                            // Only video and audio extensions pay for the shell lookup; all other
                            // files keep a zero duration.
                            duration = GetDurationUsingShell(path);
                        }

                        // SizeMB divides the byte length by 1024*1024, e.g. 5,242,880 bytes gives
                        // 5.0.
                        allFiles.Add(new FileData
                        {
                            Name = info.Name,
                            Extension = ext,
                            SizeMB = (double)info.Length / (1024 * 1024),
                            Duration = duration
                        });
                    }
                    catch { }
                    System.Threading.Interlocked.Increment(ref count);
                });
            });

            // This runs back on the UI thread after the await. The final RefreshUI shows any
            // results the last timer tick missed.
            uiTimer.Stop();
            progressBar1.Visible = false;
            lblPercentage.Visible = false;
            RefreshUI();
        }

        /// <summary>
        /// Reads a duration through the shell's detail columns. It returns zero when no column
        /// yields parsable text or when any call throws.
        /// </summary>
        private TimeSpan GetDurationUsingShell(string filePath)
        {
            try
            {
                // FOLDERANALYSER_SHELL names a stand-in type where there is no Windows Shell
                string shellTypeName = Environment.GetEnvironmentVariable("FOLDERANALYSER_SHELL");
                // If the FOLDERANALYSER_SHELL environment variable is set, its value is loaded as
                // a type name, throwing if that type is not found; otherwise the Shell.Application
                // COM ProgID is used. A new instance is created for every file.
                Type shellAppType = shellTypeName != null ? Type.GetType(shellTypeName, true) : Type.GetTypeFromProgID("Shell.Application");
                dynamic shell = Activator.CreateInstance(shellAppType);
                string folder = System.IO.Path.GetDirectoryName(filePath);
                string fileName = System.IO.Path.GetFileName(filePath);
                dynamic shellFolder = shell.NameSpace(folder);
                dynamic shellFile = shellFolder.ParseName(fileName);

                // First try index 27 (Standard Duration)
                string timeText = shellFolder.GetDetailsOf(shellFile, 27);

                // If 27 is empty, try others
                if (string.IsNullOrEmpty(timeText)) {
                    // These columns are tried in order, and the first non-empty text wins.
                    foreach (var idx in new int[] { 16, 18, 314 }) {
                        timeText = shellFolder.GetDetailsOf(shellFile, idx);
                        if (!string.IsNullOrEmpty(timeText)) break;
                    }
                }

                if (!string.IsNullOrEmpty(timeText))
                {
                    // Keeps only digits and colons before parsing, so "01:02:03" with surrounding
                    // characters becomes "01:02:03", which parses as 1h 2m 3s.
                    string cleanTime = new string(timeText.Where(c => char.IsDigit(c) || c == ':').ToArray());
                    TimeSpan ts;
                    if (TimeSpan.TryParse(cleanTime, out ts)) return ts;
                }
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.WriteLine("Error reading " + filePath + ": " + ex.Message);
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Called on the UI thread by the timer tick and again after the scan. It works on a list
        /// snapshot, so the bag can keep growing meanwhile.
        /// </summary>
        private void RefreshUI()
        {
            if (allFiles.IsEmpty) return;
            var list = allFiles.ToList();

            // Duplicates are checked across all extensions: any two records that agree on name,
            // size, extension and duration.
            bool hasDups = list.GroupBy(f => new { f.Name, f.SizeMB, f.Extension, f.Duration })
                               .Any(g => g.Count() > 1);

            var groups = list.GroupBy(f => f.Extension)
                .Select(g => {
                    bool isMedia = categories["VIDEOS"].Contains(g.Key) || categories["AUDIOS"].Contains(g.Key);
                    // Non-media groups skip the duration work and report zero.
                    var gList = isMedia ? g.ToList() : new List<FileData>();

                    // Within one extension, only the first record of each name/size/duration set
                    // is counted. For example, the same 10-minute clip found in three folders adds
                    // 30 minutes to TotalDur but only 10 to ActualDur.
                    var uniqueInCategory = isMedia ? gList.GroupBy(v => new { v.Name, v.SizeMB, v.Duration })
                        .Select(grp => grp.First()) : null;

                    return new {
                        Ext = g.Key,
                        Count = g.Count(),
                        Size = g.Sum(x => x.SizeMB),
                        // Total: Includes Duplicates AND Originals
                        TotalDur = isMedia ? gList.Aggregate(TimeSpan.Zero, (s, n) => s.Add(n.Duration)) : TimeSpan.Zero,
                        // Actual: Excludes Duplicates (only 1st from each set)
                        ActualDur = isMedia ? uniqueInCategory.Aggregate(TimeSpan.Zero, (s, n) => s.Add(n.Duration)) : TimeSpan.Zero,
                        IsMedia = isMedia
                    };
                }).OrderByDescending(x => x.Size).ToList();

            // BeginInvoke queues the grid and summary update onto the UI thread.
            this.BeginInvoke((MethodInvoker)delegate {
                dataGridView1.Rows.Clear();
                // The Actual column is shown only when some duplicate exists; otherwise it would
                // always equal the total.
                dataGridView1.Columns["ActualDur"].Visible = hasDups;

                foreach (var g in groups)
                {
                    dataGridView1.Rows.Add(
                        g.Ext,
                        g.Count,
                        FormatSize(g.Size),
                        g.IsMedia ? FormatDuration(g.TotalDur) : "-",
                        g.IsMedia ? FormatDuration(g.ActualDur) : "-"
                    );
                }
                UpdateGlobalSummary(list, hasDups);
            });
        }

        /// <summary>
        /// Writes the summary text from the same snapshot and duplicate flag that RefreshUI used
        /// for the grid.
        /// </summary>
        private void UpdateGlobalSummary(List<FileData> list, bool hasDuplicates)
        {
            var videos = list.Where(f => categories["VIDEOS"].Contains(f.Extension)).ToList();
            var audios = list.Where(f => categories["AUDIOS"].Contains(f.Extension)).ToList();
            var images = list.Where(f => categories["IMAGES"].Contains(f.Extension)).ToList();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Total Size of Selected Files : " + FormatSize(list.Sum(f => f.SizeMB)));
            sb.AppendLine(new string('-', 70));

            if (videos.Any()) {
                // "Total Duration" = Sum of ALL videos found
                TimeSpan vTotalReal = videos.Aggregate(TimeSpan.Zero, (s, n) => s.Add(n.Duration));
                sb.AppendLine(string.Format("Total Videos: {0} ({1}) | Total Duration: {2}",
                    videos.Count, FormatSize(videos.Sum(v => v.SizeMB)), FormatDuration(vTotalReal)));
            }
            if (audios.Any()) {
                TimeSpan aTotalReal = audios.Aggregate(TimeSpan.Zero, (s, n) => s.Add(n.Duration));
                sb.AppendLine(string.Format("Total Audios: {0} ({1}) | Total Duration: {2}",
                    audios.Count, FormatSize(audios.Sum(a => a.SizeMB)), FormatDuration(aTotalReal)));
            }
            if (images.Any()) sb.AppendLine(string.Format("Total Images: {0} ({1})", images.Count, FormatSize(images.Sum(i => i.SizeMB))));

            if (hasDuplicates) {
                // Skip(1) keeps all but the first file of each set, so three identical files count
                // as two duplicates along with their sizes.
                var allDuplicates = list.GroupBy(f => new { f.Name, f.SizeMB, f.Extension, f.Duration })
                    .Where(g => g.Count() > 1) // Find groups that appear more than once
                    .SelectMany(g => g.Skip(1)) // Skip the first instance, keep the rest as duplicates
                    .ToList();

                sb.AppendLine(new string('-', 70));
                sb.AppendLine(string.Format("Total Duplicate Files: {0} ({1})", allDuplicates.Count, FormatSize(allDuplicates.Sum(d => d.SizeMB))));

                // Calculate real unique length for the Global Summary
                if (videos.Any()) {
                    // Unlike the grid, this groups all video extensions together and ignores the
                    // extension, keeping the first file of each name/size/duration set.
                    TimeSpan uniqueVTotal = videos.GroupBy(v => new { v.Name, v.SizeMB, v.Duration })
                                                  .Select(g => g.First())
                                                  .Aggregate(TimeSpan.Zero, (s, n) => s.Add(n.Duration));
                    sb.AppendLine("Actual Video Durations: " + FormatDuration(uniqueVTotal));
                }
            }
            txtSummary.Text = sb.ToString();
        }

        /// <summary>
        /// Sizes below 1024 MB are shown in MB and larger ones in GB, e.g. 1536 gives "1.50 GB" and
        /// 512 gives "512.00 MB".
        /// </summary>
        private string FormatSize(double mb) => mb >= 1024 ? string.Format("{0:0.00} GB", (mb / 1024.0)) : string.Format("{0:0.00} MB", mb);

        private string FormatDuration(TimeSpan t) {
            // Anything under one second shows "0s". Hours are total hours, so 1 day 2h 3m 4s shows
            // "26h 3m 4s".
            if (t.TotalSeconds < 1.0) return "0s";
            return string.Format("{0}h {1}m {2}s", (int)t.TotalHours, t.Minutes, t.Seconds);
        }
    }

    /// <summary>
    /// One record per scanned file. Extension is upper case without the dot, SizeMB is in
    /// mebibytes, and Duration stays zero for non-media or unreadable files.
    /// </summary>
    public class FileData
    {
        public string Name { get; set; }
        public string Extension { get; set; }
        public double SizeMB { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
