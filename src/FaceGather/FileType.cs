/*
 * A file type enum whose HTML and HTM members start at 1.
 */
namespace FaceGather
{
    public enum FileType
    {
        HTML =1,
        HTM =2,
        
        
        }
}
