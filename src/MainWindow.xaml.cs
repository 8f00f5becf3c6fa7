/*
 * Turns a path typed, picked or dropped into the source box into a UNC path and a file URL, shows
 * both, and offers to copy them or open Explorer. Every change goes through
 * txtSelectSourceFile_TextChanged: it cleans the text, optionally builds a file list, and fills
 * both output boxes through the two Path2Path converters. The checkbox and preference handlers
 * write settings to PathCreatorRegistry and then call that handler with null arguments to
 * recompute. Window width, bracket wrapping, file listing and the multi-line UNC box are kept in
 * PathCreatorRegistry between runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace PathCreator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Both converters are stateless, so one instance of each serves every recalculation.
        /// </summary>
        private UrlCreator urlCreator = new UrlCreator();
        private UncCreator uncCreator = new UncCreator();
        /// <summary>
        /// Height of the window as laid out by XAML; the single-line and multi-line heights are
        /// both derived from it.
        /// </summary>
        private double initWindowHeight;
        private bool isMultiLineUNCTextBox;

        /// <summary>
        /// Write-only entry point for other code to set the source path; assigning it runs the same
        /// TextChanged recalculation as typing.
        /// </summary>
        public string SourceFile
        {
            set
            {
                this.txtSelectSourceFile.Text = value;
            }
        }

        public MainWindow()
        {
            InitializeComponent();

            // バージョン情報を付加
            this.Title = this.Title + " - " + Updater.GetVersion();

            // initWindowHeight must be captured before MultiLineUNCTextBox runs below, because
            // that method sizes the window from it.
            initWindowHeight = this.Height;
            // Pinning MaxHeight and MinHeight to the current height leaves the user able to resize
            // the window only horizontally.
            this.MaxHeight = this.Height;
            this.MinHeight = this.Height;
            this.MinWidth = this.Width;

            // 幅を拡げる
            if (PathCreatorRegistry.WindowWidth > 0)
            {
                this.Width = PathCreatorRegistry.WindowWidth;
            }

            // Restores the saved single- or multi-line layout, which also adjusts the window
            // height.
            MultiLineUNCTextBox(PathCreatorRegistry.IsMultiLineUNCTextBox);

            // Setting IsChecked here raises the Checked handlers, which write the same value back
            // and recalculate.
            this.cbxAddLtGt.IsChecked = PathCreatorRegistry.IsAddLtGt;
            this.cbxCreateFilesWhenUnc.IsChecked = PathCreatorRegistry.IsCreateFilesWhenUnc;
            this.cbxCreateFilesWhenUncFolder.IsChecked = PathCreatorRegistry.IsCreateFilesWhenUncFolder;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void btnSelectSourceFile_Click(object sender, RoutedEventArgs e)
        {
            // OpenFileDialog
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.FileName = "";
            dialog.DefaultExt = "*.*";
            dialog.RestoreDirectory = true;

            // ShowDialog returns a nullable bool, so only an explicit OK is accepted; cancel
            // leaves the current text as it was.
            if (dialog.ShowDialog() == true)
            {
                this.txtSelectSourceFile.Text = dialog.FileName;
            }
        }

        private void btnClearSourceFile_Click(object sender, RoutedEventArgs e)
        {
            this.txtSelectSourceFile.Text = string.Empty;
        }

        private void btnCopyURL2Clipboad_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied and the window stays open while there is no URL.
            if (this.txtFileURL.Text.Length > 0)
            {
                try
                {
                    // The second argument asks the clipboard to keep the text after this program
                    // exits.
                    System.Windows.Clipboard.SetDataObject(this.txtFileURL.Text, true);
                }
                catch (COMException)
                {
                    // コピーできなければ閉じない
                    return;
                }
                // The window closes only after a successful copy, and only when auto close is
                // turned on.
                if (PathCreatorRegistry.IsAutoClose)
                {
                    this.Close();
                }
            }
        }

        private void btnCopyUNC2Clipboad_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtFileUNC.Text.Length > 0)
            {
                try
                {
                    // Same copy-then-maybe-close flow as the URL button, applied to the UNC box,
                    // which can hold several lines when a file list was added.
                    System.Windows.Clipboard.SetDataObject(this.txtFileUNC.Text, true);
                }
                catch (COMException)
                {
                    // コピーできなければ閉じない
                    return;
                }
                if (PathCreatorRegistry.IsAutoClose)
                {
                    this.Close();
                }
            }
        }

        private void btnOpenExplorerOfFolder_Click(object sender, RoutedEventArgs e)
        {
            // An empty URL box means the source could not be converted, so the click does nothing.
            if (this.txtFileURL.Text.Length > 0)
            {
                string path;

                // A folder source is opened itself; for a file source the containing folder is
                // opened instead.
                if (Directory.Exists(this.txtSelectSourceFile.Text))
                {
                    path = this.txtSelectSourceFile.Text;
                }
                else
                {
                    path = System.IO.Path.GetDirectoryName(this.txtSelectSourceFile.Text);
                }

                if (Directory.Exists(path))
                {
                    // The path is quoted so folders with spaces reach Explorer as one argument;
                    // "/n," asks for a new window.
                    Process.Start("explorer.exe", "/n, \"" + path + "\"");
                    if (PathCreatorRegistry.IsAutoClose)
                    {
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("URLを開けません.", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        private void btnOpenExplorer_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtFileURL.Text.Length > 0)
            {
                // Only an existing file is opened; folders and unresolved text show the
                // information box instead.
                if (File.Exists(this.txtSelectSourceFile.Text))
                {
                    // The URL is passed with its angle brackets stripped, because bracket wrapping
                    // may have added them for copying.
                    Process.Start("explorer.exe", "/n, " + this.txtFileURL.Text.Replace("<", "").Replace(">", ""));
                    if (PathCreatorRegistry.IsAutoClose)
                    {
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("URLを開けません.", "情報", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        private void txtSelectSourceFile_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Exits while txtFileURL is still unassigned, so nothing is written to an output box
            // that is not yet there.
            if (this.txtFileURL == null) return;

            // If cleaning changes the text, assigning it raises TextChanged again, and the nested
            // run works on the already cleaned text.
            txtSelectSourceFile.Text = RemoveUnnecessaryChar(txtSelectSourceFile.Text);
            txtSelectSourceFile.Text = txtSelectSourceFile.Text.Trim();

            this.btnClearSourceFile.IsEnabled = txtSelectSourceFile.Text.Length > 0;

            // Both outputs are cleared first, so a path that cannot be converted leaves them empty
            // rather than stale.
            this.txtFileUNC.Text = string.Empty;
            this.txtFileURL.Text = string.Empty;

            // workPath is the path handed to the UNC converter and workMsg is the file list
            // appended after it; they stay the source text and empty unless listing is on.
            string workPath = this.txtSelectSourceFile.Text;
            string workMsg = string.Empty;

            if (PathCreatorRegistry.IsCreateFilesWhenUnc)
            {
                try
                {
                    string directoryName = null;
                    string fileName = null;
                    // A folder lists its contents; an existing file splits into folder and name;
                    // text that is neither is converted as it stands.
                    if (Directory.Exists(workPath))
                    {
                        directoryName = workPath;
                    }
                    else if (File.Exists(workPath))
                    {
                        directoryName = Path.GetDirectoryName(workPath);
                        fileName = Path.GetFileName(workPath);
                    }
                    if (!string.IsNullOrEmpty(directoryName))
                    {
                        // No file name means a folder was given, so every non-hidden file in it is
                        // listed.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            workPath = directoryName;
                            System.IO.FileInfo fileInfo;
                            var files = Directory.GetFiles(directoryName);
                            // Names are sorted with string.CompareTo so the list order does not
                            // depend on the order the file system returns.
                            Array.Sort(files, (a, b) => a.CompareTo(b));
                            bool hasNotFirst = false;
                            foreach (var file in files)
                            {
                                fileInfo = new System.IO.FileInfo(file);
                                if ((fileInfo.Attributes & FileAttributes.Hidden) == 0)
                                {
                                    // Only the first visible file gets the First* delimiters and
                                    // the rest get Second*. For example, visible a.txt and b.txt
                                    // give a newline, First-start a.txt First-end, newline,
                                    // Second-start b.txt Second-end, and a closing newline.
                                    if (hasNotFirst == false)
                                    {
                                        workMsg = workMsg + Environment.NewLine + PathCreatorRegistry.FirstStartCharOfFiles + Path.GetFileName(file) + PathCreatorRegistry.FirstEndCharOfFiles;
                                        hasNotFirst = true;
                                    }
                                    else
                                    {
                                        workMsg = workMsg + Environment.NewLine + PathCreatorRegistry.SecondStartCharOfFiles + Path.GetFileName(file) + PathCreatorRegistry.SecondEndCharOfFiles;
                                    }
                                }
                            }

                            // The closing newline is added only when at least one file was listed,
                            // so an empty folder adds nothing after the path.
                            if (hasNotFirst)
                            {
                                workMsg = workMsg + Environment.NewLine;
                            }
                        }
                        else if (PathCreatorRegistry.IsCreateFilesWhenUncFolder == false)
                        {
                            workPath = directoryName;
                            workMsg = workMsg + Environment.NewLine + PathCreatorRegistry.FirstStartCharOfFiles + fileName + PathCreatorRegistry.FirstEndCharOfFiles + Environment.NewLine;
                        }
                    }
                    else
                    {
                        workPath = this.txtSelectSourceFile.Text;
                    }
                }
                catch (Exception)
                {
                    // If any file-system call fails, for example access is denied, the plain path
                    // without a list is used.
                    workPath = this.txtSelectSourceFile.Text;
                    workMsg = string.Empty;
                }
            }

            string sUNCPath = this.uncCreator.GetPath(workPath, PathCreatorRegistry.IsAddLtGt);
            // The file list is shown only together with a UNC path; a path with no UNC form leaves
            // the UNC box empty and drops the list.
            if (!string.IsNullOrEmpty(sUNCPath))
            {
                this.txtFileUNC.Text = sUNCPath + workMsg;
            }

            string sURLPath;

            // The URL is built from the UNC form of the full source, without brackets, so a mapped
            // drive yields a server URL. Only when no UNC form exists is the local path converted,
            // and brackets are added once, by urlCreator.
            string sUNCbasePath = this.uncCreator.GetPath(this.txtSelectSourceFile.Text, false);
            if (!string.IsNullOrEmpty(sUNCbasePath))
            {
                sURLPath = this.urlCreator.GetPath(sUNCbasePath, PathCreatorRegistry.IsAddLtGt);
            }else
            {
                sURLPath = this.urlCreator.GetPath(this.txtSelectSourceFile.Text, PathCreatorRegistry.IsAddLtGt);
            }

            this.txtFileURL.Text = sURLPath;

            // Opening the file needs an existing file; opening the folder only needs the parent of
            // the source text to exist.
            this.btnOpenExplorer.IsEnabled = txtFileURL.Text.Length > 0 && File.Exists(txtSelectSourceFile.Text);
            this.btnOpenExplorerOfFolder.IsEnabled = txtSelectSourceFile.Text.Length > 0 && Directory.Exists(System.IO.Path.GetDirectoryName(txtSelectSourceFile.Text));
            this.btnCopyURL2Clipboad.IsEnabled = txtFileURL.Text.Length > 0;
            this.btnCopyUNC2Clipboad.IsEnabled = txtFileUNC.Text.Length > 0;
        }

        /// <summary>
        /// The null sender and event arguments are harmless because the TextChanged handler reads
        /// neither.
        /// </summary>
        private void cbxAddLtGt_Checked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsAddLtGt = true;

            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        private void cbxAddLtGt_Unchecked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsAddLtGt = false;
            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        private void cbxCreateFilesWhenUnc_Checked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsCreateFilesWhenUnc = true;

            // The folder option only matters while file listing is on, so it is enabled and
            // disabled together with it.
            this.cbxCreateFilesWhenUncFolder.IsEnabled = true;

            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        private void cbxCreateFilesWhenUnc_Unchecked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsCreateFilesWhenUnc = false;

            this.cbxCreateFilesWhenUncFolder.IsEnabled = false;

            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        private void cbxCreateFilesWhenUncFolder_Checked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsCreateFilesWhenUncFolder = true;

            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        private void cbxCreateFilesWhenUncFolder_Unchecked(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.IsCreateFilesWhenUncFolder = false;

            // 再計算
            this.txtSelectSourceFile_TextChanged(null, null);
        }

        /// <summary>
        /// Settings are re-read only when the dialog returns true; a cancelled dialog changes
        /// nothing on screen.
        /// </summary>
        private void btnPreference_Click(object sender, RoutedEventArgs e)
        {
            PreferenceWindow dlg = new PreferenceWindow();
            dlg.Owner = this;
            if (dlg.ShowDialog() == true)
            {
                // 再計算
                this.txtSelectSourceFile_TextChanged(null, null);
            }
        }

        private void txtFileUNC_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Toggles relative to the stored flag, which MultiLineUNCTextBox keeps in sync with
            // the current layout.
            MultiLineUNCTextBox(!PathCreatorRegistry.IsMultiLineUNCTextBox);
        }

        /// <summary>
        /// Switches the UNC box between one line (24) and multi-line (120) and grows the window by
        /// the difference. For example, an initial height of 200 becomes 296 in multi-line mode.
        /// The height stays fixed in both modes.
        /// </summary>
        private void MultiLineUNCTextBox(bool isMLine)
        {
            double height;
            double textBoxHeight;

            if (isMLine == false)
            {
                height = initWindowHeight;
                textBoxHeight = 24;
            }
            else
            {
                height = initWindowHeight + 120 - 24;
                textBoxHeight = 120;
            }

            // レジストリに保存
            PathCreatorRegistry.IsMultiLineUNCTextBox = isMLine;

            // ウィンドウサイズを変更
            this.MaxHeight = height;
            // MaxHeight and MinHeight are set before Height so that the new height is not clamped
            // by the old limits.
            this.MinHeight = height;
            this.Height = height;

            // テキストボックスの高さを変更
            txtFileUNC.Height = textBoxHeight;
        }

        /// <summary>
        /// Width is stored as an int, and it is written only when it differs from the stored value.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 今回使用したサイズを保存
            if (PathCreatorRegistry.WindowWidth != (int)this.Width)
            {
                PathCreatorRegistry.WindowWidth = (int)this.Width;
            }
        }

        /// <summary>
        /// Shows the copy cursor only for data that GetValidPathString accepts; Handled stops the
        /// TextBox's own drag handling from overriding the effect.
        /// </summary>
        private void txtSelectSourceFile_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (GetValidPathString(e) != null)
            {
                e.Effects = System.Windows.DragDropEffects.Copy;
            }
            else
            {
                e.Effects = System.Windows.DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void txtSelectSourceFile_PreviewDrop(object sender, DragEventArgs e)
        {
            // Handled stays false for invalid data, so the TextBox can still handle that drop
            // itself.
            e.Handled = false;

            string path = GetValidPathString(e);

            if (path != null)
            {
                this.txtSelectSourceFile.Text = path;
                // TextBox に同じテキストを挿入させない
                e.Handled = true;
            }

            e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Accepts a drop of exactly one existing file or folder, or plain text of any kind. For
        /// any other drop it returns null: several files, a missing path, or a file drop that fails
        /// those checks, which is never examined as text. Dropped text is not checked for
        /// existence; TextChanged cleans it afterwards.
        /// </summary>
        private string GetValidPathString(DragEventArgs args)
        {
            string path = null;

            if (args.Data.GetDataPresent(System.Windows.DataFormats.FileDrop, true))
            {
                string[] files = args.Data.GetData(System.Windows.DataFormats.FileDrop, true) as string[];

                if (files.Length == 1 && (File.Exists(files[0]) || Directory.Exists(files[0])))
                {
                    path = files[0];
                }

            }
            else if (args.Data.GetDataPresent(System.Windows.DataFormats.Text, false))
            {
                path = (string)args.Data.GetData(System.Windows.DataFormats.Text);
            }

            return path;
        }

        /// <summary>
        /// Applies the registry regex and then strips every invalid path character on each line.
        /// The lines are joined with no separator, so text pasted across several lines becomes a
        /// single line.
        /// </summary>
        private string RemoveUnnecessaryChar(string baseString)
        {
            StringReader stringReader = new StringReader(baseString);
            Regex rex = new Regex(PathCreatorRegistry.RemoveCharByRegex);
            string invalidChar = new string(Path.GetInvalidPathChars());
            Regex exchrPath = new Regex(string.Format("[{0}]", Regex.Escape(invalidChar)));
            string retString = string.Empty;

            while (stringReader.Peek() > -1)
            {
                string st = stringReader.ReadLine();

                st = rex.Replace(st, "");

                retString = retString + exchrPath.Replace(st, "");
            }

            return retString;
        }
    }
}
