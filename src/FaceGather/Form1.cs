/*
 * Runs a recursive crawl of a web site on a background thread and logs each page it visits.
 * button1_Click works out the save folder and log file path, then starts, suspends or resumes the
 * worker. Gather saves each page through Util, takes its links and recurses into those not yet in
 * the log. isGatheredUrl scans the tab-separated log file before each visit, and LogUrl appends to
 * it. The worker sends UI updates through Invoke with the two delegates, so LogUrl and
 * HandleProgress run on the UI thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace FaceGather
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// These match LogUrl and HandleProgress so the worker thread can hand them to Invoke.
        /// </summary>
        private delegate void ChangeStatus(string url, string content);
        private delegate void ProgressHandle(int currentP, int totals);
        string logUrlsName = "logUrl.txt";
        /// <summary>
        /// Set on every button click and read by isGatheredUrl and LogUrl, so it must be assigned
        /// before the worker starts.
        /// </summary>
        string urlLogFileFullPath = "";
        string savingFolder = "";
        string logFolder = "";
        /// <summary>
        /// The worker raises these counters and HandleProgress shows them as the progress bar
        /// range.
        /// </summary>
        int totalUrl = 0;
        int gatheredUrlCount = 0;

        public Form1()
        {
            InitializeComponent();
        }

       
        private void button1_Click(object sender, EventArgs e)
        {
            
            if (string.IsNullOrEmpty(txtSavePath.Text))
                savingFolder = Application.StartupPath + "\\";
            else
                savingFolder = txtSavePath.Text;

            logFolder = savingFolder + "Log\\";
            // This runs on every click, pause and resume included, and does nothing when the
            // folder already exists.
            Directory.CreateDirectory(logFolder);//建立log目录
            // logFolder already ends with a backslash, so the path is logFolder followed by
            // "logUrl.txt".
            urlLogFileFullPath = logFolder + (logFolder.EndsWith("\\") ? "" : "\\") + logUrlsName;//已经抓取url的清单

            // The button caption holds the crawl state; these branches read it before the switch
            // below changes it.
            if (button1.Text == "暂停")
            {
                if (myThread != null && myThread.IsAlive)
                    myThread.Suspend();
            }
            else if (button1.Text == "继续")
            {
                if (myThread != null && myThread.IsAlive)
                    myThread.Resume();
            }
            else
            {
                // Any other caption, which is only the initial start caption, launches a new
                // worker.
                myThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartGather));
                myThread.IsBackground = true;//退出程序时不等待抓取线程（暂停时也是）
                myThread.Start();
            }
            // Captions cycle start, pause, continue, pause and never return to start, so one form
            // starts at most one worker.
            switch (button1.Text)
            {
                case "开始":
                    button1.Text = "暂停";
                    break;
                case "暂停":
                    button1.Text = "继续";
                    break;
                case "继续":
                    button1.Text = "暂停";
                    break;
            }
        }

        public void StartGather()
        {
            // Reads textBox1.Text from the worker thread.
            Gather(textBox1.Text, savingFolder);
        }

        public void Gather(string startUrl, string savePath)
        {
            ChangeStatus logFunc = LogUrl;
            ProgressHandle progressHandler = HandleProgress;
            // Both counters rise by one per call and totalUrl only ever grows more, so
            // gatheredUrlCount never exceeds totalUrl.
            gatheredUrlCount++;
            totalUrl++;
            if (isGatheredUrl(startUrl))
            {
                // Invoke blocks until LogUrl has written the line, so the next isGatheredUrl check
                // already sees this URL; either branch then goes on to save the page and follow
                // its links.
                this.Invoke(logFunc, startUrl, "\tSkipped");
            }
            else
            {
                this.Invoke(progressHandler, gatheredUrlCount, totalUrl);
                this.Invoke(logFunc, startUrl, "\tGathered");
            }
            string[] urls;
            try
            {
                // A failure in either call drops only this page's links; the caller's loop goes on
                // with its next link.
                Util.SaveSourceFile(startUrl, savePath, false);
                urls = Util.GetNavigatorList(startUrl);
            }
            catch (Exception ex)
            {
                //无法抓取的页面（如404）记入日志，继续抓取其余页面
                this.Invoke(logFunc, startUrl, "\t" + ex.Message);
                return;
            }
            // Each child is logged before its own links are read, which stops cycles: if A links
            // to B and B back to A, A is already in the log.
            foreach (string url in urls)
            {
                //skip downloading js
                if (url.EndsWith(".js") || isGatheredUrl(url))
                    continue;
                totalUrl += url.Length;
                Gather(url, savePath);
            }
        }


        /// <summary>
        /// 记录已抓取过的urls，避免重复抓取
        /// </summary>
        private bool isGatheredUrl(string startUrl)
        {
            //no log file yet
            if (!File.Exists(urlLogFileFullPath))
                return false;
            // Matching the URL followed by a tab keeps ".../a" from matching a logged
            // ".../a.html".
            StreamReader ifs = new StreamReader(urlLogFileFullPath, Encoding.UTF8, true);
            string logText = ifs.ReadToEnd();
            ifs.Close();
            return logText.IndexOf(startUrl + "\t") != -1;//日志中url后跟制表符
        }
        /// <summary>
        /// 记录已经抓取的urls
        /// </summary>
        private void LogUrl(string startUrl, string status)
        {
            StreamWriter sw = new StreamWriter(urlLogFileFullPath, true, Encoding.UTF8);
            // The status passed in already starts with a tab, so a "Gathered" line holds two tabs
            // between URL and status.
            string txtLog = startUrl + "\t" + status + "\t" + DateTime.Now.ToLocalTime();
            listlog.Items.Add(txtLog);
            listlog.Refresh();
            System.Drawing.Point p = listlog.Location;
            p.Y = p.Y + listlog.Items.Count;
            listlog.AutoScrollOffset = p;
            // Selecting the newest item keeps the latest entry in view.
            listlog.SelectedIndex = listlog.Items.Count - 1;
            sw.WriteLine(txtLog);
            sw.Flush();
            sw.Close();
        }

        private void btExit_Click(object sender, EventArgs e)
        {
            // The worker is a background thread, so it does not keep the process alive once the
            // message loop ends.
            Application.ExitThread();
            Application.Exit();
        }

        /// <summary>
        /// update progress
        /// </summary>
        private void HandleProgress(int currentP, int total)
        {
            progressBar1.Minimum = 0;
            // Maximum is reset on each call as the total grows.
            progressBar1.Maximum = total;
            progressBar1.Value = currentP;
            lbPercent.Text = string.Format("{0}/{1}", currentP, total);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            HTMLEdit child = new HTMLEdit();
            // Opens modally, owned by this form.
            child.ShowDialog(this);
        }
    }
}
