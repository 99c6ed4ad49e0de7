/*
 * Writes the given text plus a line break into the temp folder as title + ".ica", overwriting any
 * file of that name, and returns the full path.
 */
using Common;
using System.IO;

namespace Common
{
    public class IcaFileWriter : IIcaFileWriter
    {
        public string WriteIcaFile(string icaTitle, string fileContent)
        {
            var outputFilePath = Path.Combine(Path.GetTempPath(), icaTitle + ".ica");
            using (var writer = new StreamWriter(outputFilePath))
            {
                writer.WriteLine(fileContent);
            }

            return outputFilePath;
        }
    }
}
