/*
 * Pairs a file name and a form field name with the file's bytes, which come either from disk or
 * from an array the caller supplies.
 */
namespace DataAccess
{
    public class HttpUploadingFile
    {
        private string fileName;
        private string fieldName;
        private byte[] data;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Reads the whole file named by fileName into Data during construction; FileMode.Open
        /// throws if the file does not exist.
        /// </summary>
        public HttpUploadingFile(string fileName, string fieldName)
        {
            this.fileName = fileName;
            this.fieldName = fieldName;

            using (System.IO.FileStream fStream = new System.IO.FileStream(fileName,
                System.IO.FileMode.Open))
            {
                // The buffer is sized to the stream length, so Data holds one byte per byte of the
                // file.
                byte[] buffer = new byte[fStream.Length];
                fStream.Read(buffer, 0, buffer.Length);
                data = buffer;
            }
        }

        /// <summary>
        /// Keeps the caller's array reference as Data and does not touch the disk.
        /// </summary>
        public HttpUploadingFile(byte[] data, string fileName, string fieldName)
        {
            this.data = data;
            this.fileName = fileName;
            this.fieldName = fieldName;
        }
    }
}
