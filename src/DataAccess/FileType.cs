/*
 * Enums for existing-file handling and HTTP request methods.
 */
namespace DataAccess
{
    public enum FileExistsAction
    {
        Overwrite = 0,
        Append = 1,
        Cancel = 2,
    }

    public enum HttpVerb
    {
        GET = 0,
        POST = 1,
        HEAD=2,
    }

}
