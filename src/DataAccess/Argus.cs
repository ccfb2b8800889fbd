/*
 * Shared string constants: command-line switch names, accepted input file extensions, the comma
 * and tab field separators, and image extensions that isValidImgFile searches.
 */
namespace DataAccess
{
    public class Argus
    {
        public Argus()
        { 
        
        }

        public static readonly string inputFilePath = "-i";
        public static readonly string imgSavePath = "-p";
        public static readonly string isOverwriteExistFile = "-o";
        public static readonly string allowFileType = ".csv,.xls,.txt";
        public static readonly string[] spliter = new string[] { ",", "\t" };
        public static readonly string imgFileTypes = ".jpg,.jpeg,.gif,.bmp,.png,.ico,.tiff";

    }
}
