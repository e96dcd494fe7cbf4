// Stand-in for Microsoft Word's automation interop (Microsoft.Office.Interop.Word and
// Microsoft.Office.Core), which needs Word itself. It holds only the members WordConvert calls:
// Open reads a plain-text file, its lines the paragraphs, and SaveAs writes them as text or HTML
// in the code page that Encoding names. It is not Word.
using System.IO;
using System.Linq;
using System.Net;

namespace Microsoft.Office.Core {

    public enum MsoEncoding {
        msoEncodingUnicodeLittleEndian = 1200
    }

}

namespace Microsoft.Office.Interop.Word {

    public enum WdSaveFormat {
        wdFormatText,
        wdFormatHTML
    }

    public interface Application {

        Documents Documents { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);

    }

    public class ApplicationClass : Application {

        public Documents Documents {
            get {
                return documents;
            }
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) {
            documents = null;
        }

        private Documents documents = new Documents();

    }

    public class Documents {

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform) {
            // Reads FileName as plain text, each line one paragraph, and ignores every other
            // argument, unlike Word, which opens and converts many document formats.
            return new Document(File.ReadAllLines((string)FileName));
        }

    }

    public interface _Document {

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);

    }

    public class Document : _Document {

        public Document(string[] paragraphs) {
            this.paragraphs = paragraphs;
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments,
            ref object Password, ref object AddToRecentFiles, ref object WritePassword,
            ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter,
            ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks) {
            string[] lines = paragraphs;
            // The HTML here is only one escaped p element per paragraph, with no surrounding page,
            // unlike the full HTML document Word writes.
            if ( (WdSaveFormat)FileFormat == WdSaveFormat.wdFormatHTML ) {
                lines = paragraphs.Select(p => "<p>" + WebUtility.HtmlEncode(p) + "</p>").ToArray();
            }
            File.WriteAllLines((string)FileName, lines,
                System.Text.Encoding.GetEncoding((int)(Microsoft.Office.Core.MsoEncoding)Encoding));
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) {
            paragraphs = null;
        }

        private string[] paragraphs;

    }

}
