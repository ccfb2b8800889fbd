/*
 * Exercises the HTML batch editor on a temporary folder holding two HTML files, one in UTF-8 and
 * one in gb2312, plus a text file. Each test gets a fresh folder and form, already listing the
 * folder's files and holding a snippet to insert. The tests select files and click buttons, then
 * check the shown text, the files on disk and the editor's private state, which they reach by
 * reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace FaceGather.Tests
{
    public class HTMLEditTests : IDisposable
    {
        static readonly Encoding gb2312 = Encoding.GetEncoding("gb2312");
        const string plain = "<html>\n<body>\n<p>a</p>\n</body>\n</html>";
        const string chinese = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\"></head>\n"
            + "<body bgcolor=\"#fff\">\n<p>表情</p>\n</body></html>";
        readonly string folder = Private.NewFolder();
        readonly HTMLEdit edit = new HTMLEdit();

        public HTMLEditTests()
        {
            File.WriteAllText(Path.Combine(folder, "a.htm"), plain);
            File.WriteAllBytes(Path.Combine(folder, "b.html"), gb2312.GetBytes(chinese));
            // A .txt file that must stay out of the list.
            File.WriteAllText(Path.Combine(folder, "c.txt"), plain);
            edit.Show();
            // What 浏览 does once a folder is picked.
            Type fileType = typeof(HTMLEdit).GetNestedType("FileType", System.Reflection.BindingFlags.NonPublic);
            // The private enum value is built from its number, since the nested type cannot be
            // named here.
            Private.Call(edit, "listMatchedFiles", folder, Enum.ToObject(fileType, 3));
            Private.Get<TextBox>(edit, "textBox3").Text = "<p>插入</p>";
        }

        public void Dispose()
        {
            edit.Dispose();
        }

        ListBox List { get { return Private.Get<ListBox>(edit, "listFiles"); } }
        TextBox Content { get { return Private.Get<TextBox>(edit, "txtContent"); } }

        void Show(string name)
        {
            // FindIndex gives -1 for a missing name, which clears the selection.
            List.SelectedIndex = List.Items.Cast<myListItem>().ToList().FindIndex(item => Path.GetFileName(item.Value) == name);
        }

        void Click(string button)
        {
            Private.Get<Button>(edit, button).PerformClick();
        }

        [Fact]
        public void ListsTheHtmlFilesAndShowsTheFirstThenTheSelectedOneInItsCharset()
        {
            Assert.Equal(new[] { "a.htm", "b.html" },
                List.Items.Cast<myListItem>().Select(item => item.ToString()).OrderBy(name => name));
            string first = Path.GetFileName(((myListItem)List.Items[0]).Value);
            // Which file comes first follows the folder listing order, so the expected text is
            // picked to match.
            Assert.Equal(first == "a.htm" ? plain : chinese, Content.Text);

            Show("b.html");
            Assert.Equal(chinese, Content.Text);
            Show("a.htm");
            Assert.Equal(plain, Content.Text);
        }

        [Fact]
        public void ReadsACharsetNameThatIsQuotedOrEndsAtTheTag()
        {
            string path = Path.Combine(folder, "d.htm");
            foreach (string meta in new[] { "<meta charset=\"gb2312\">", "<meta charset=gb2312><title>x</title>" })
            {
                string text = "<html><head>" + meta + "</head>\n<body class=\"a\">\n<p>表情</p>\n</body></html>";
                File.WriteAllBytes(path, gb2312.GetBytes(text));
                // The file must decode back to the same text whether the charset value is quoted
                // or ends right at the tag's closing bracket.
                Assert.Equal(text, Private.Call(edit, "ReadFile", path));
            }
        }

        [Fact]
        public void InsertsTheSnippetAfterTheOpeningBodyTagOrBeforeTheClosingOne()
        {
            Show("a.htm");
            Click("btHeader");
            // The snippet goes straight after <body>, wrapped in a div.
            Assert.Equal(plain.Replace("<body>", "<body><div><p>插入</p></div>"), Content.Text);
            Click("btBottom");
            Assert.Contains("<div><p>插入</p></div></body>", Content.Text);

            Content.Text = "";
            // With no body tag to find, the insert leaves the text unchanged.
            Click("btHeader");
            Assert.Equal("", Content.Text);
        }

        [Fact]
        public void BatchInsertsRewriteEveryListedFileInItsOwnEncoding()
        {
            Click("btBatchHeader");
            Click("btBatchBottom");

            // Both batches change every listed file on disk, with a.htm read back as UTF-8 and
            // b.html as gb2312, and they keep the attributes of each body tag.
            Assert.Equal(plain.Replace("<body>", "<body><div><p>插入</p></div>").Replace("</body>", "<div><p>插入</p></div></body>"),
                File.ReadAllText(Path.Combine(folder, "a.htm")));
            string b = gb2312.GetString(File.ReadAllBytes(Path.Combine(folder, "b.html")));
            Assert.Equal(chinese.Replace("<body bgcolor=\"#fff\">", "<body bgcolor=\"#fff\"><div><p>插入</p></div>")
                .Replace("</body>", "<div><p>插入</p></div></body>"), b);
            // When the batch ends, the button's caption and the single-file buttons come back.
            Assert.Equal("批量在页首插入", Private.Get<Button>(edit, "btBatchHeader").Text);
            Assert.True(Private.Get<Button>(edit, "btHeader").Enabled);
            // A later save of the shown file goes to its own path in its own encoding.
            string shown = ((myListItem)List.Items[0]).Value;
            Assert.Equal(shown, Private.Get<string>(edit, "filepath"));
            Assert.Equal(shown.EndsWith("b.html") ? gb2312 : Encoding.UTF8, Private.Get<Encoding>(edit, "currentEncoding"));
        }

        [Fact]
        public void StopDuringABatchEndsItAndDoesNotRunItAgain()
        {
            Button batch = Private.Get<Button>(edit, "btBatchHeader");
            Label status = Private.Get<Label>(edit, "lbStatus");
            // The user clicks 停止 once, while the batch is under way.
            bool clicked = false;
            // The first status change posts a second click of the batch button; BeginInvoke puts
            // it on the form's message queue rather than running it inside the handler.
            status.TextChanged += (s, e) => { if (!clicked) edit.BeginInvoke(new Action(batch.PerformClick)); clicked = true; };
            batch.PerformClick();
            // DoEvents lets the queued click run, after which both files must be left as they
            // were.
            Application.DoEvents();

            Assert.Equal(plain, File.ReadAllText(Path.Combine(folder, "a.htm")));
            Assert.Equal(chinese, gb2312.GetString(File.ReadAllBytes(Path.Combine(folder, "b.html"))));
            Assert.Equal("批量在页首插入", batch.Text);
            Assert.True(Private.Get<Button>(edit, "btHeader").Enabled);
        }

        [Fact]
        public void DoubleClickRemovesTheFileFromTheListAndExitCloses()
        {
            Show("b.html");
            // The handler is called directly with a left double click, which takes the selected
            // b.html out of the list.
            Private.Call(edit, "listFiles_MouseDoubleClick", List, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            Assert.Equal("a.htm", Path.GetFileName(List.Items.Cast<myListItem>().Single().Value));

            Click("button1");
            Assert.True(edit.IsDisposed);
        }
    }
}
