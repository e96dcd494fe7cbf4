/*
 * Converts a Word document to another format from the command line. Main starts Word through the
 * shared static word field, opens the input read-only, saves a copy in the named format, and
 * closes the original without saving. Each stage runs only while result is still zero, so the exit
 * code shows where it stopped: 1 for usage, 2 for open, 3 for save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace WordConvert {

    internal class Program {

        private static int Main(string[] args) {

            // Verify command-line arguments.
            int result = 0;
            // With fewer than three arguments, usage is printed and 1 is returned without starting
            // Word.
            if ( args.Length < 3 ) {
                WriteUsage();
                result = 1;
            }

            // Perform conversion.
            Document document = null;
            if ( result == 0 ) {
                // This must be assigned before OpenDocument, which reaches Word through this
                // static field.
                word = new Word();
                try {
                    document = OpenDocument(args[0]);
                } catch ( Exception e ) {
                    Console.WriteLine("Unable to open file " + args[0]);
                    Console.WriteLine("Details:");
                    Console.WriteLine(e.Message + '\n' + e);
                    result = 2;
                }
            }
            if ( result == 0 ) {
                try {
                    SaveDocumentAs(document, args[1], args[2]);
                } catch ( Exception e ) {
                    Console.WriteLine("Unable to save file " + args[1]);
                    Console.WriteLine("Details:");
                    Console.WriteLine(e.Message);
                    result = 3;
                } finally {
                    // This runs whether or not the save failed, so the opened document is closed,
                    // unsaved, before Word quits.
                    CloseDocument(document);
                }
            }
            // This is still null when the usage check failed, because Word is started only after
            // the arguments pass.
            if ( word != null ) {
                word.Dispose();
            }

            // Ensure that COM references are released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // A second collection picks up objects that became unreachable only after the first
            // round of finalizers ran.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Done!
            return result;
        }

        private static Document OpenDocument(string fileName) {
            // The path is made absolute against this process's current directory before Word sees
            // it.
            object    path        = Path.GetFullPath(fileName);
            object    readOnly    = true;
            object    convert     = false;
            object    nothing     = Type.Missing;
            // In Open's positional order, convert fills ConfirmConversions, AddToRecentFiles,
            // Visible and OpenAndRepair, and readOnly fills ReadOnly and NoEncodingDialog. Every
            // other optional argument is left missing.
            Document  document    = word.Application.Documents.Open(
                ref path,
                ref convert,
                ref readOnly,
                ref convert,
                ref nothing,
                ref nothing,
                ref nothing,
                ref nothing,
                ref nothing,
                ref nothing,
                ref nothing,
                ref convert,
                ref convert,
                ref nothing,
                ref readOnly,
                ref nothing
            );
            return document;
        }

        private static void CloseDocument(_Document document) {
            object save      = false;
            object nothing   = Type.Missing;
            // False for SaveChanges means nothing is written back to the source file.
            document.Close(ref save, ref nothing, ref nothing);
        }

        private static void SaveDocumentAs(Document document, string fileName, string format) {

            // Translate string to format enum.
            string formatName = "wdFormat" + format;
            WdSaveFormat formatValue;
            try {
                // Enum.Parse is case-sensitive here, so the format "Document" becomes
                // wdFormatDocument and parses, while "document" fails.
                formatValue = (WdSaveFormat)Enum.Parse(typeof(WdSaveFormat), formatName);
            } catch ( ArgumentException ) {
                string message = "Bad Format Value. Must be one of:\n";
                foreach ( string availableFormat in GetAvailableFormats() ) {
                    message += '\t' + availableFormat + '\n';
                }
                // The replacement exception carries the list of valid names, which Main prints
                // through e.Message.
                throw new ArgumentException(message);
            }

            // Save copy.
            {

                // Set value objects.
                object path       = Path.GetFullPath(fileName);
                object valFormat  = formatValue;
                // valFalse fills LockComments and AddToRecentFiles, and the twelfth argument is
                // Encoding.
                object valFalse   = false;
                object nothing    = Type.Missing;
                // This is passed as the Encoding argument, so text output is written as UTF-16
                // little-endian.
                object encoding   = MsoEncoding.msoEncodingUnicodeLittleEndian;

                // Invoke SaveAs API.
                document.SaveAs(
                    ref path,
                    ref valFormat,
                    ref valFalse,
                    ref nothing,
                    ref valFalse,
                    ref nothing,
                    ref nothing,
                    ref nothing,
                    ref nothing,
                    ref nothing,
                    ref nothing,
                    ref encoding,
                    ref nothing,
                    ref nothing,
                    ref nothing,
                    ref nothing
                );
            }
        }

        private static void WriteUsage() {
            Console.WriteLine("Usage: WordConvert Input Output [Format]");
            Console.WriteLine();
            Console.WriteLine("Available formats:");
            foreach ( string format in GetAvailableFormats() ) {
                Console.WriteLine('\t' + format);
            }
        }

        private static IList<string> GetAvailableFormats() {
            List<string> result = new List<string>();
            foreach ( string formatName in Enum.GetNames(typeof(WdSaveFormat)) ) {
                // This strips the eight-character "wdFormat" prefix, so wdFormatDocument is listed
                // as Document, the same name SaveDocumentAs expects back.
                result.Add(formatName.Substring(8));
            }
            return result;
        }

        /// <summary>
        /// Main creates and disposes this field, and OpenDocument uses it; it stays null until the
        /// arguments pass validation.
        /// </summary>
        private static Word word;

    }

}
