/*
 * Opens the main window to check that its editor button shows the HTML editor as an owned form.
 * Also checks that the exit button ends a message loop run the way Program.Main runs it.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FaceGather.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensAndItsButtonOpensTheBatchTextAdderOverIt()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Assert.True(form.Visible);

                HTMLEdit opened = null;
                // A Windows Forms timer ticks on this thread's message loop, so it can find and
                // close the editor while the click that opened it may still be running.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                        if (open is HTMLEdit && open.Visible)
                        {
                            opened = (HTMLEdit)open;
                            timer.Stop();
                            Assert.Same(form, opened.Owner);
                            opened.Close();
                            return;
                        }
                };
                timer.Start();
                Private.Get<Button>(form, "button2").PerformClick();
                timer.Dispose();

                Assert.NotNull(opened);
                Assert.NotNull(opened.Icon);
            }
        }

        [Fact]
        public void ExitEndsTheProgramsMessageLoop()
        {
            // On a thread of its own, as Program.Main runs it, so that the quit reaches no other test.
            Form1 form = null;
            Thread program = new Thread(() =>
            {
                form = new Form1();
                // The exit is clicked only once the form is shown, so the click happens inside the
                // running loop.
                form.Shown += delegate { Private.Get<Button>(form, "btExit").PerformClick(); };
                Application.Run(form);
            });
            program.Start();
            // Ten seconds are allowed for the exit to end Application.Run; a timeout fails the
            // test.
            Assert.True(program.Join(10000));
            Assert.True(form.IsDisposed);
        }
    }
}
