/*
 * A Windows Forms editor that lists the entries matching *.htm? in a chosen folder and shows the
 * selected one as text. It inserts the text from textBox3, wrapped in a div, either right after
 * the opening body tag or just before the closing one. The single-file buttons only change
 * txtContent and set hasChanged. The file itself is written when the selection moves and the user
 * confirms the prompt. The batch buttons read, edit and overwrite every listed file in turn, each
 * with the encoding ReadFile finds for it. They share filepath and currentEncoding with the
 * editing path and put them back when the run ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataAccess;

namespace FaceGather
{
    public class HTMLEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btBrowser;
        private System.Windows.Forms.ListBox listFiles;
        private System.Windows.Forms.TextBox txtContent;
        private System.Windows.Forms.Button btBatchHeader;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button btHeader;
        private System.Windows.Forms.Button btBottom;
        private System.Windows.Forms.Button btBatchBottom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Designer container, disposed together with the form in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These three fields describe the file shown in txtContent. ReadFile replaces
        /// currentEncoding on every call, including during batch runs, which set it back after.
        /// </summary>
        private bool hasChanged = false;
        private Encoding currentEncoding = Encoding.UTF8;
        private string filepath = "";
        /// <summary>
        /// Default captions of the two batch buttons, equal to the text the designer gives them.
        /// The batch code compares button text with these strings to tell whether a run is active,
        /// so both places must stay identical.
        /// </summary>
        string batchHeaderText = "批量在页首插入";
        string batchFooterText = "批量在页尾插入";

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates, places and wires every control, including the Click, Leave,
        /// SelectedIndexChanged and MouseDoubleClick handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HTMLEdit));
            this.label1 = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btBrowser = new System.Windows.Forms.Button();
            this.listFiles = new System.Windows.Forms.ListBox();
            this.txtContent = new System.Windows.Forms.TextBox();
            this.btBatchHeader = new System.Windows.Forms.Button();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.btHeader = new System.Windows.Forms.Button();
            this.btBottom = new System.Windows.Forms.Button();
            this.btBatchBottom = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbStatus = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择目录";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(60, 10);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(509, 21);
            this.txtPath.TabIndex = 1;
            // 
            // btBrowser
            // 
            this.btBrowser.Location = new System.Drawing.Point(576, 7);
            this.btBrowser.Name = "btBrowser";
            this.btBrowser.Size = new System.Drawing.Size(75, 23);
            this.btBrowser.TabIndex = 2;
            this.btBrowser.Text = "浏览";
            this.btBrowser.UseVisualStyleBackColor = true;
            this.btBrowser.Click += new System.EventHandler(this.btBrowser_Click);
            // 
            // listFiles
            // 
            this.listFiles.FormattingEnabled = true;
            this.listFiles.ItemHeight = 12;
            this.listFiles.Location = new System.Drawing.Point(15, 72);
            this.listFiles.Name = "listFiles";
            this.listFiles.Size = new System.Drawing.Size(78, 400);
            this.listFiles.TabIndex = 3;
            this.listFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listFiles_MouseDoubleClick);
            this.listFiles.SelectedIndexChanged += new System.EventHandler(this.listFiles_SelectedIndexChanged);
            // 
            // txtContent
            // 
            this.txtContent.Location = new System.Drawing.Point(100, 167);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.Size = new System.Drawing.Size(617, 305);
            this.txtContent.TabIndex = 4;
            this.txtContent.Leave += new System.EventHandler(this.txtContent_Leave);
            // 
            // btBatchHeader
            // 
            this.btBatchHeader.Location = new System.Drawing.Point(495, 48);
            this.btBatchHeader.Name = "btBatchHeader";
            this.btBatchHeader.Size = new System.Drawing.Size(102, 23);
            this.btBatchHeader.TabIndex = 5;
            this.btBatchHeader.Text = "批量在页首插入";
            this.btBatchHeader.UseVisualStyleBackColor = true;
            this.btBatchHeader.Click += new System.EventHandler(this.btBatchHeader_Click);
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(99, 84);
            this.textBox3.Multiline = true;
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(617, 60);
            this.textBox3.TabIndex = 6;
            // 
            // btHeader
            // 
            this.btHeader.Location = new System.Drawing.Point(333, 48);
            this.btHeader.Name = "btHeader";
            this.btHeader.Size = new System.Drawing.Size(75, 23);
            this.btHeader.TabIndex = 7;
            this.btHeader.Text = "在页首插入";
            this.btHeader.UseVisualStyleBackColor = true;
            this.btHeader.Click += new System.EventHandler(this.btHeader_Click);
            // 
            // btBottom
            // 
            this.btBottom.Location = new System.Drawing.Point(414, 48);
            this.btBottom.Name = "btBottom";
            this.btBottom.Size = new System.Drawing.Size(75, 23);
            this.btBottom.TabIndex = 8;
            this.btBottom.Text = "在页尾插入";
            this.btBottom.UseVisualStyleBackColor = true;
            this.btBottom.Click += new System.EventHandler(this.btBottom_Click);
            // 
            // btBatchBottom
            // 
            this.btBatchBottom.Location = new System.Drawing.Point(603, 48);
            this.btBatchBottom.Name = "btBatchBottom";
            this.btBatchBottom.Size = new System.Drawing.Size(107, 23);
            this.btBatchBottom.TabIndex = 9;
            this.btBatchBottom.Text = "批量在页尾插入";
            this.btBatchBottom.UseVisualStyleBackColor = true;
            this.btBatchBottom.Click += new System.EventHandler(this.btBatchBottom_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(100, 149);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "源文件";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(99, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 10;
            this.label3.Text = "插入内容";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.DesktopDirectory;
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(99, 485);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(619, 10);
            this.progressBar1.TabIndex = 11;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Location = new System.Drawing.Point(15, 482);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(0, 12);
            this.lbStatus.TabIndex = 12;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(658, 7);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(60, 23);
            this.button1.TabIndex = 13;
            this.button1.Text = "退出";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "双击移除选项";
            // 
            // HTMLEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(729, 503);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btBatchBottom);
            this.Controls.Add(this.btBottom);
            this.Controls.Add(this.btHeader);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.btBatchHeader);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.listFiles);
            this.Controls.Add(this.btBrowser);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HTMLEdit";
            this.Text = "HTMLEdit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public HTMLEdit()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Lists the chosen folder right away; cancelling the dialog leaves the path box and the
        /// list untouched.
        /// </summary>
        private void btBrowser_Click(object sender, System.EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                this.txtPath.Text = folderBrowserDialog1.SelectedPath;
                this.listMatchedFiles(this.txtPath.Text, FileType.HTML);
            }
        }

        /// <summary>
        /// By implicit numbering Image is 0, HTML is 3 and All is 4.
        /// </summary>
        enum FileType
        {
            Image, HTML = 3, All
        }

        /// <summary>
        /// Binds listFiles to one item per matching entry, each keeping the full path as its Value,
        /// and then selects the first one. File loading happens in listFiles_SelectedIndexChanged,
        /// not here. GetFileSystemEntries throws if the folder does not exist.
        /// </summary>
        private void listMatchedFiles(string path, FileType type)
        {
            string[] files = Directory.GetFileSystemEntries(path, "*.htm?");
            // On an empty folder the list is emptied.
            if (files.Length < 1)
            {
                this.listFiles.DataSource = null;
                return;
            }

            myListItem[] items = this.generateItems(files);
            this.listFiles.DataSource = items;
            this.listFiles.SelectedIndex = 0;
            // Each bound item gets item_OnItemDoubleClick. The rebuilt lists reuse the same item
            // objects, so this subscription survives later removals.
            foreach (object obj in this.listFiles.Items)
            {
                myListItem item = obj as myListItem;
                item.OnItemDoubleClick += new ItemDoubleClickEvent(item_OnItemDoubleClick);
            }
        }

        /// <summary>
        /// Rebinds listFiles to a copy of its items without the sender. Rebinding can change the
        /// selection, which then goes through listFiles_SelectedIndexChanged.
        /// </summary>
        void item_OnItemDoubleClick(object sender, System.EventArgs e)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList(this.listFiles.Items);
            myListItem o = sender as myListItem;
            list.Remove(o);
            this.listFiles.DataSource = list;
        }

        /// <summary>
        /// Builds the display text from the part after the last directory separator, so a path
        /// ending in \site\a.html shows a.html. A path with no separator gives -1 + 1 = 0 and shows
        /// whole.
        /// </summary>
        private myListItem[] generateItems(string[] files)
        {
            int size = files.Length;

            myListItem[] items = new myListItem[size];

            for (int i = 0; i < size; i++)
            {
                string file = files[i];
                string displayText = file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                items[i] = new myListItem(displayText, file);
            }



            return items;
        }

        /// <summary>
        /// Reads the file twice. First the raw bytes go to GetEncodingFromBody to find a declared
        /// charset. Then a StreamReader decodes the text with that encoding, or with UTF-8 if none
        /// is declared. A charset name the platform does not know makes Encoding.GetEncoding throw.
        /// </summary>
        private string ReadFile(string path)
        {
            // Copies the file into memory in 256-byte chunks until Read returns 0.
            byte[] buffer = new byte[256];

            MemoryStream ms = new MemoryStream();

            Stream stream = File.Open(path, FileMode.Open);
            int readBytes = stream.Read(buffer, 0, buffer.Length);
            while (readBytes > 0)
            {
                ms.Write(buffer, 0, readBytes);
                readBytes = stream.Read(buffer, 0, buffer.Length);
            }
            stream.Close();

            string charset = GetEncodingFromBody(ms.ToArray());
            currentEncoding = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset);
            // With BOM detection on, a byte order mark decides how the text is read, and
            // currentEncoding takes it too, so the file is saved as it was read.
            StreamReader sr = new StreamReader(path, currentEncoding, true);

            string content = sr.ReadToEnd();
            // Taken after ReadToEnd, because the reader checks for a byte order mark only once it
            // starts reading.
            currentEncoding = sr.CurrentEncoding;
            sr.Close();
            return content;
        }

        /// <summary>
        /// Decodes the whole body as ASCII, which keeps every ASCII character in place, and finds
        /// the first "charset=". It returns the name after it, or null when there is no such text
        /// or no terminating character follows.
        /// </summary>
        private string GetEncodingFromBody(byte[] data)
        {
            string charSet = null;
            string htmlSnippet = Encoding.ASCII.GetString(data);
            if (htmlSnippet != null)
            {
                // The match is case-sensitive, so "CHARSET=" is not found and the caller falls
                // back to UTF-8.
                int charsetPos = htmlSnippet.IndexOf("charset=");
                if (charsetPos != -1)
                {

                    // 8 is the length of "charset=". The name ends at the first quote, '>', space or
                    // '/' after its first character.
                    int encodingBegin = charsetPos + 8;
                    char[] nameEnds = new char[] { '>', '"', '\'', ' ', '/' };
                    int encodingEnd = htmlSnippet.IndexOfAny(nameEnds, encodingBegin + 1);
                    if (encodingEnd != -1)
                    {
                        // For 'charset=gb2312">' the substring is 'gb2312"' and the trim leaves
                        // "gb2312". For 'charset="gb2312"' the opening quote is trimmed as well.
                        charSet = htmlSnippet.Substring(encodingBegin, encodingEnd - encodingBegin + 1);
                        charSet = charSet.Trim(nameEnds);
                    }
                }
            }
            return charSet;
        }

        /// <summary>
        /// Before switching, offers to save txtContent to the previous file with the encoding it
        /// was read with; declining loses those edits when the new file is loaded. When nothing is
        /// selected, the method returns after the prompt and leaves hasChanged, filepath and
        /// txtContent as they were.
        /// </summary>
        private void listFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.hasChanged)
            {
                if (
                    MessageBox.Show(this, "文件内容已经更改，您要保存吗？保存请按确定，不保存点取消。", "文件已经修改", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    this.SaveFileContent(this.filepath, this.txtContent.Text, currentEncoding);
                }
            }

            myListItem item = this.listFiles.SelectedItem as myListItem;
            if (item == null)
                return;
            string content = this.ReadFile(item.Value);
            this.txtContent.Text = content;
            this.filepath = item.Value;
            this.hasChanged = false;
        }

        /// <summary>
        /// Overwrites the whole file, since append is false. The writer puts the encoding's
        /// preamble, if it has one, at the start.
        /// </summary>
        private void SaveFileContent(string filepath, string content, Encoding coding)
        {
            StreamWriter sw = new StreamWriter(filepath, false, coding);
            sw.Write(content);
            sw.Close();
        }

        /// <summary>
        /// Typing is noticed only when focus leaves the box; the insert buttons set hasChanged
        /// themselves.
        /// </summary>
        private void txtContent_Leave(object sender, System.EventArgs e)
        {
            if (txtContent.Modified)
                hasChanged = true;
        }

        /// <summary>
        /// Splices the div-wrapped insert at position; -1, meaning the tag was not found, returns
        /// source unchanged. Example: source "&lt;body&gt;x", position 6 and insert "hi" give
        /// "&lt;body&gt;&lt;div&gt;hi&lt;/div&gt;x".
        /// </summary>
        private string InsertToContent(string source, int position, string insertContent)
        {
            insertContent = "<div>"+insertContent+ "</div>";
            if (position == -1)
                return source;
            return source.Insert(position, insertContent);
        }

        /// <summary>
        /// Returns the index just past the first "&lt;body...&gt;" tag, ignoring case. The lazy .*?
        /// stops at the first '&gt;', and because '.' skips newlines the tag must be on one line.
        /// Example: in "&lt;html&gt;&lt;BODY class="a"&gt;" the match starts at 6 with length 16,
        /// so 22 is returned.
        /// </summary>
        private int getHeaderPosition(string content)
        {
            Regex ex = new Regex("<body.*?>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (ex.IsMatch(content))
            {
                Match m = ex.Match(content);
                return m.Index + m.Length;
            }
            else
                return -1;
        }

        /// <summary>
        /// Returns the start index of the first "&lt;/body&gt;", ignoring case, so the insert lands
        /// before it; it returns -1 if there is none.
        /// </summary>
        private int getFooterPosition(string content)
        {
            Regex ex = new Regex("</body>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (ex.IsMatch(content))
            {
                Match m = ex.Match(content);
                return m.Index;
            }
            else
                return -1;
        }

        /// <summary>
        /// Changes only the text box. hasChanged is set even when no body tag exists and the text
        /// stays the same, so the save prompt still appears.
        /// </summary>
        private void btHeader_Click(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtContent.Text))
            {
                this.hasChanged = true;
                this.txtContent.Text = this.InsertToContent(this.txtContent.Text, this.getHeaderPosition(this.txtContent.Text), this.textBox3.Text);
            }
        }

        /// <summary>
        /// Same as btHeader_Click, but inserts before the closing body tag.
        /// </summary>
        private void btBottom_Click(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtContent.Text))
            {
                this.hasChanged = true;
                this.txtContent.Text = this.InsertToContent(this.txtContent.Text, this.getFooterPosition(this.txtContent.Text), this.textBox3.Text);
            }
        }

        /// <summary>
        /// Inserts textBox3's text after the body tag of every listed file and rewrites each file
        /// on disk. Files without a body tag are rewritten with their text unchanged. Unsaved edits
        /// in txtContent are not part of the run.
        /// </summary>
        private void btBatchHeader_Click(object sender, System.EventArgs e)
        {
            if (!this.CheckValidate())
                return;

            this.progressBar1.Minimum = 0;
            // Value runs from 1 to Count, so the bar is full on the last file.
            this.progressBar1.Maximum = listFiles.Items.Count;

            // The loop runs on the UI thread. DoEvents lets a click on "停止" in between files
            // toggle the caption back, which ends the run; that click itself starts nothing.
            this.BatchChangeStatus(this.btBatchHeader, false);
            if (this.btBatchHeader.Text == batchHeaderText)
                return;
            string shownPath = this.filepath;
            Encoding shownEncoding = this.currentEncoding;
            // listFiles is disabled during the run, so a double-click cannot rebind the list while
            // it is being enumerated.
            foreach (object obj in this.listFiles.Items)
            {
                // Gives a 1-based position: the third of ten files shows "3/10".
                int currentIndex = this.listFiles.Items.IndexOf(obj) + 1;
                this.progressBar1.Value = currentIndex;
                this.lbStatus.Text = string.Format("{0}/{1}", currentIndex, this.listFiles.Items.Count);
                this.lbStatus.Refresh();
                Application.DoEvents();
                if (this.btBatchHeader.Text == batchHeaderText)
                    break;

                myListItem item = obj as myListItem;
                // After the run, filepath and currentEncoding are set back to the shown file.
                // txtContent is not reloaded.
                this.filepath = item.Value;
                string content = this.ReadFile(this.filepath);
                content = this.InsertToContent(content, this.getHeaderPosition(content), this.textBox3.Text);
                // currentEncoding here is the one ReadFile has just set for this file.
                this.SaveFileContent(this.filepath, content, currentEncoding);
            }
            this.filepath = shownPath;
            this.currentEncoding = shownEncoding;
            this.BatchChangeStatus(this.btBatchHeader, true);
        }

        /// <summary>
        /// With resetToDefault, bt's caption goes back to its default and the six listed controls
        /// are enabled. Otherwise the caption toggles. The default caption becomes "停止" and the
        /// controls are disabled. "停止" goes back to the default and the controls are enabled again.
        /// tag is true only when bt was already showing "停止". The exit button and both text boxes
        /// are not in the list and keep their state.
        /// </summary>
        protected void BatchChangeStatus(Button bt, bool resetToDefault)
        {
            bool tag = false;
            if (resetToDefault)
            {
                tag = true;
                switch (bt.Name)
                {
                    case "btBatchHeader":
                        this.btBatchHeader.Text = batchHeaderText;
                        break;
                    case "btBatchBottom":
                        this.btBatchBottom.Text = batchFooterText;
                        break;
                }
            }
            else
            {
                switch (bt.Name)
                {
                    case "btBatchHeader":
                        tag = (this.btBatchHeader.Text != batchHeaderText);
                        this.btBatchHeader.Text = this.btBatchHeader.Text == batchHeaderText ? "停止" : batchHeaderText;
                        break;
                    case "btBatchBottom":
                        tag = (this.btBatchBottom.Text != batchFooterText);
                        this.btBatchBottom.Text = this.btBatchBottom.Text == batchFooterText ? "停止" : batchFooterText;
                        break;
                }
            }
            this.btBatchBottom.Enabled = this.btBatchHeader.Enabled = this.btBottom.Enabled = this.btHeader.Enabled = this.btBrowser.Enabled = this.listFiles.Enabled = tag;
            // bt stays enabled either way, so a running batch can still be stopped by clicking it.
            bt.Enabled = true;
        }

        /// <summary>
        /// Shows an error and returns false when the list is empty, so the batch handlers never
        /// start with a zero progress maximum.
        /// </summary>
        protected bool CheckValidate()
        {
            if (this.listFiles.Items.Count < 1)
            {
                MessageBox.Show("列表中没有文件。", "出错了", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors btBatchHeader_Click with getFooterPosition, inserting before each file's closing
        /// body tag. Starting, stopping and restoring filepath and currentEncoding work the same
        /// way.
        /// </summary>
        private void btBatchBottom_Click(object sender, System.EventArgs e)
        {
            if (!this.CheckValidate())
                return;

            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = listFiles.Items.Count;
            this.BatchChangeStatus(this.btBatchBottom, false);
            if (this.btBatchBottom.Text == batchFooterText)
                return;
            string shownPath = this.filepath;
            Encoding shownEncoding = this.currentEncoding;

            foreach (object obj in this.listFiles.Items)
            {
                int currentIndex = this.listFiles.Items.IndexOf(obj) + 1;
                this.progressBar1.Value = currentIndex;
                this.lbStatus.Text = string.Format("{0}/{1}", currentIndex, this.listFiles.Items.Count);
                this.lbStatus.Refresh();
                Application.DoEvents();
                if (this.btBatchBottom.Text == batchFooterText)
                    break;

                myListItem item = obj as myListItem;
                this.filepath = item.Value;
                string content = this.ReadFile(item.Value);
                content = this.InsertToContent(content, this.getFooterPosition(content), this.textBox3.Text);
                this.SaveFileContent(this.filepath, content, currentEncoding);
            }
            this.filepath = shownPath;
            this.currentEncoding = shownEncoding;
            this.BatchChangeStatus(this.btBatchBottom, true);
        }

        /// <summary>
        /// Closes the form directly; pending edits are written only through the prompt in
        /// listFiles_SelectedIndexChanged.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Removes the selected entry from the list only, not from disk, by rebinding to a copy of
        /// the items without it. If nothing is selected, Remove finds nothing and the list is
        /// rebound unchanged.
        /// </summary>
        private void listFiles_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            myListItem item = listFiles.SelectedItem as myListItem;
            System.Collections.ArrayList al = new System.Collections.ArrayList(this.listFiles.Items);
            al.Remove(item);

            this.listFiles.DataSource = al;
        }
    }
}
