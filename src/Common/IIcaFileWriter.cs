/*
 * Contract that takes a title and content and returns a string.
 */
namespace Common
{
    public interface IIcaFileWriter
    {
        string WriteIcaFile(string icaTitle, string fileContent);
    }
}
