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
                Timer timer = new Timer { Interval = 100 };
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
    }
}
