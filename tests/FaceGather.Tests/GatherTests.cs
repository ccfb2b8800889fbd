/*
 * Drives the main form end to end against a local server that serves a folder of stub pages. Each
 * test fills the URL and save-folder boxes, clicks the start button and pumps the message loop
 * until the worker thread ends. One test runs the gather twice and checks the saved pages, the
 * pictures and the log. The other pauses and resumes a slower gather.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FaceGather.Tests
{
    public class GatherTests
    {
        /// <summary>
        /// The stub site is found by climbing up from the test binaries' folder, so it depends on
        /// the build output layout.
        /// </summary>
        static readonly string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/site"));

        static void PumpWhile(Func<bool> condition)
        {
            // Capped at 30 seconds so that a stuck condition fails the test instead of hanging;
            // DoEvents lets the form handle its queued messages in the meantime.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static Form1 NewForm(string url, string folder)
        {
            Form1 form = new Form1();
            form.Show();
            Private.Get<TextBox>(form, "textBox1").Text = url;
            Private.Get<TextBox>(form, "txtSavePath").Text = folder;
            return form;
        }

        [Fact]
        public void StartGathersPagesAndPicturesIntoTheFolderAndSkipsThemTheSecondTime()
        {
            string folder = Private.NewFolder() + "/";
            using (LocalServer server = LocalServer.ForFolder(site))
            {
                string start = server.Url + "left.html";
                // An earlier run logged a URL that face/2.html is only a prefix of.
                Directory.CreateDirectory(folder + "Log");
                // A log line is the URL, two tabs and the outcome.
                File.WriteAllText(folder + "Log/logUrl.txt", server.Url + "face/2.html.bak\t\tGathered\n");
                for (int run = 0; run < 2; run++)
                    using (Form1 form = NewForm(start, folder))
                    {
                        Private.Get<Button>(form, "button1").PerformClick();
                        PumpWhile(() => Private.Get<Thread>(form, "myThread").IsAlive);
                    }

                string left = File.ReadAllText(folder + "left.html");
                Assert.Contains("<h1>表情</h1>", left);
                Assert.Contains("<title>Faces</title>", left);
                Assert.DoesNotContain("<script", left);
                Assert.Contains("表情 1", File.ReadAllText(folder + "face/1.html"));
                Assert.True(File.Exists(folder + "face/2.html"));
                Assert.True(File.Exists(folder + "img/smile.gif"));
                Assert.True(File.Exists(folder + "face/img/cry.png"));

                string[] log = File.ReadAllLines(folder + "Log/logUrl.txt");
                // Seven lines: the seeded one, then the start page and face/1 to face/3 as
                // gathered, then face/3 again with a 404 error, then the second run skipping the
                // start page.
                Assert.Equal(7, log.Length);
                Assert.StartsWith(start + "\t\tGathered", log[1]);
                Assert.StartsWith(server.Url + "face/1.html\t\tGathered", log[2]);
                Assert.StartsWith(server.Url + "face/2.html\t\tGathered", log[3]);
                Assert.StartsWith(server.Url + "face/3.html\t\tGathered", log[4]);
                Assert.StartsWith(server.Url + "face/3.html\t\t", log[5]);
                Assert.Contains("(404)", log[5]);
                Assert.StartsWith(start + "\t\tSkipped", log[6]);
            }
        }

        [Fact]
        public void PauseSuspendsTheGatherAndContinueResumesIt()
        {
            string folder = Private.NewFolder() + "/";
            // A 300 ms delay on each request keeps the gather running long enough to pause it
            // midway.
            using (LocalServer server = LocalServer.ForFolder(site, 300))
            using (Form1 form = NewForm(server.Url + "left.html", folder))
            {
                Button button = Private.Get<Button>(form, "button1");
                ListBox log = Private.Get<ListBox>(form, "listlog");
                button.PerformClick();
                PumpWhile(() => log.Items.Count < 2);
                button.PerformClick();
                Assert.Equal("继续", button.Text);
                int logged = log.Items.Count;
                DateTime until = DateTime.Now.AddSeconds(2);
                PumpWhile(() => DateTime.Now < until);
                // No new log line during two paused seconds shows that the worker really stopped.
                Assert.Equal(logged, log.Items.Count);

                button.PerformClick();
                Assert.Equal("暂停", button.Text);
                PumpWhile(() => Private.Get<Thread>(form, "myThread").IsAlive);
                // After resuming, the whole gather finishes with five log entries.
                Assert.Equal(5, log.Items.Count);
            }
        }
    }
}
