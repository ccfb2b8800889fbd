namespace FaceGather
{
    /// <summary>
    /// An entry of the file list: the shown text and the file's full path.
    /// </summary>
    public class myListItem
    {
        private string text;
        private string value;

        public event ItemDoubleClickEvent OnItemDoubleClick;

        public myListItem(string text, string value)
        {
            this.text = text;
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
