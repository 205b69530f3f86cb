using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Novacode;

namespace PelmeDor.Reporting.Microsoft.Word
{
    /// <summary>
    /// Values for WordTemplateHelper. Each Fields key is replaced across the whole document, and
    /// each entry in Tables fills the table whose rows contain its name.
    /// </summary>
    public class DocumentData
    {
        public Dictionary<string,string> Fields = new Dictionary<string,string>();
        public List<TableData> Tables = new List<TableData>();

        public DocumentData()
        {
        }
    }

    /// <summary>
    /// A table is found by searching its rows for TableName. The row directly below the matching
    /// row is the template that is copied once per RowData.
    /// </summary>
    public class TableData
    {
        public string TableName = "";
        public List<RowData> Rows = new List<RowData>();

        public TableData(string tableName)
        {
            TableName = tableName;
        }
    }

    public class RowData
    {
        /// <summary>
        /// Maps placeholder text to its replacement. The replacement is applied only inside the
        /// copy of the template row.
        /// </summary>
        public Dictionary<string, string> Cells = new Dictionary<string, string>();

        public RowData()
        {
        }
    }


    /// <summary>
    /// Holds one Word instance for the converter's lifetime. Creating it starts Word, so reuse one
    /// converter for several files and dispose it to quit Word.
    /// </summary>
    public class DocxToPdfConverter : IDisposable
    {
        Application WordApplication = null;
        
        public DocxToPdfConverter()
        {
            // Alerts are off so Word never waits on a dialog in an unattended process.
            WordApplication = new Application() { DisplayAlerts = WdAlertLevel.wdAlertsNone };
        }

        /// <summary>
        /// Converts the given DocX stream to a PDF and outputs the PDF on the specified output stream.
        /// </summary>
        /// <param name="docxInputStream">Stream containing the DocX (Word 2007+) file</param>
        /// <param name="pdfOutputStream">This stream will receive the converted PDF</param>
        public bool ConvertDocxToPdf(Stream docxInputStream, Stream pdfOutputStream, string outputFilename, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // These start empty so the finally block skips deletion if GetTempFileName throws
            // before a name is assigned.
            string tempDocxFilename = "", tempPdfFilename = "";

            try
            {
                // GetTempFileName creates empty files on disk. The PDF export later writes over
                // the second one.
                tempDocxFilename = Path.GetTempFileName();
                tempPdfFilename = Path.GetTempFileName();

                // Copy the input stream to the temp DocX file
                using (FileStream tempDocxStream = File.OpenWrite(tempDocxFilename))
                {
                    // The using block closes the DOCX file before Word is asked to open it.
                    CopyStream(docxInputStream, tempDocxStream);
                }

                // Convert the DocX file to a PDF
                if (!ConvertDocxToPdf(tempDocxFilename, tempPdfFilename))
                    return false;

                // Open the temp PDF file
                using (FileStream tempPdfStream = File.OpenRead(tempPdfFilename))
                {
                    // Save the PDF file in the document store
                    SaveDocumentToStore(outputFilename, tempPdfFilename, dc, dcImage);

                    // Copy the temp PDF file to the output stream
                    CopyStream(tempPdfStream, pdfOutputStream);
                }

                // Any failure while copying, converting or storing returns false, and no exception
                // reaches the caller.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Tidy up the temporary files
                TryDeleteFile(tempDocxFilename);
                TryDeleteFile(tempPdfFilename);
            }

        }

        /// <summary>
        /// Saves the generated PDF in the document store
        /// </summary>
        private void SaveDocumentToStore(string outputFilename, string pdfTempFilename, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // The caller's extension is dropped. For example, "12-Q-ABC-778.docx" gives
            // "12-Q-ABC-778.pdf", which splits into "12", "Q", "ABC" and "778.pdf".
            string pdfFilename = System.IO.Path.GetFileNameWithoutExtension(outputFilename) + ".pdf";
            string[] refSplit = Path.GetFileName(pdfFilename).Split('-');

            // We need at least 4 parts
            if(refSplit.Count() > 3)
            {
                // Every second part other than Q, compared without case, is filed as
                // DispatchNotes.
                Zalronia.Core.StoreType fileUploadStoreKind = Zalronia.Core.StoreType.DispatchNotes;
                switch(refSplit[1].ToUpper())
                {
                    case "Q": //Quality Report any number followed by the Q
                        fileUploadStoreKind = Zalronia.Core.StoreType.QualityDocuments;
                        break;

                    default:
                        break;
                }
                byte[] SourceFile;
                using (FileStream FilStream = new FileStream(pdfTempFilename, FileMode.Open, FileAccess.Read))
                {

                    // Length is cast to int, so the whole PDF is read into one array.
                    int size = (int)FilStream.Length;
                    SourceFile = new byte[size];
                    int numBytes;
                    int read = 0;
                    // Read may return fewer bytes than requested, so the loop continues until it
                    // returns 0.
                    while ((numBytes = FilStream.Read(SourceFile, read, size - read)) > 0)
                        read += numBytes;

                    FilStream.Close();
                }

                // Parts 3 and 2 are passed exactly as split. If there are fewer than four parts,
                // nothing is stored and no error is raised.
                FenbeNia.DocumentHelper.AddDocument(refSplit[3], "", refSplit[2], fileUploadStoreKind, "", false, false, null, SourceFile, false, Zalronia.Core.DocumentTargetType.None, "PDF Converter", dc, dcImage);

                try{
                    // The caller's output file is removed only after the store call returns. A
                    // failed delete is ignored.
                    System.IO.File.Delete(outputFilename);
                }
                catch{}
            }
            
        }

        /// <summary>
        /// Converts the given DocX file to a PDF file
        /// </summary>
        private bool ConvertDocxToPdf(string docxFilename, string pdfFilename)
        {
            // define dummy variables
            Document wordDocument = null;
            // Passed for every optional COM argument so Word applies its defaults.
            object missingParam = System.Reflection.Missing.Value;

            try
            {
                // create a document instance

                Documents docs = WordApplication.Documents;

                // open docm file
                object docFilename = docxFilename;
                // Word opens documents from a path, which is why the stream is first written to a
                // temp file.
                wordDocument = docs.Open(ref docFilename,
                    ref missingParam, ref missingParam, ref missingParam, ref missingParam, ref missingParam,
                    ref missingParam, ref missingParam, ref missingParam, ref missingParam, ref missingParam,
                    ref missingParam, ref missingParam, ref missingParam, ref missingParam, ref missingParam);

                // Convert the file
                wordDocument.ExportAsFixedFormat(pdfFilename, WdExportFormat.wdExportFormatPDF, false, WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument, 1, 1, WdExportItem.wdExportDocumentContent, false, true, WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, false, ref missingParam);

                return true;
            }
            catch (Exception)
            {
                // Failure returns false without throwing. The caller then stops before opening the
                // PDF temp file.
                return false;
            }
            finally
            {
                // close the word document
                CloseWordDocument(wordDocument);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // After Quit and ReleaseComObject, the field is nulled, so a second Dispose does
                // nothing. All errors are swallowed so Dispose can run during cleanup.
                if (WordApplication != null)
                {
                    // close the word application
                    CloseWordApplication(WordApplication);

                    // set word application instance to null
                    WordApplication = null;

                    // force a garbage collection
                    GC.Collect();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Word Interactions

        /// <summary>
        /// Closes the given word document
        /// </summary>
        private static void CloseWordDocument(Document wordDocument)
        {
            try
            {
                if (wordDocument != null)
                {
                    object missingParam = System.Reflection.Missing.Value;

                    wordDocument.Close(ref missingParam, ref missingParam, ref missingParam);
                    // Releases the COM reference once the document is closed so Word does not keep
                    // it open.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wordDocument);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the Word application
        /// </summary>
        private static void CloseWordApplication(Application wordApplication)
        {
            try
            {
                if (wordApplication != null)
                {
                    object missingParam = System.Reflection.Missing.Value;

                    // Quits with default arguments. Alerts are off, so this does not prompt.
                    wordApplication.Quit(ref missingParam, ref missingParam, ref missingParam);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wordApplication);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region copyds stream

        /// <summary>
        /// Copies the given input stream to the given output stream
        /// </summary>
        private static void CopyStream(System.IO.Stream input, System.IO.Stream output)
        {
            // Copies from the input's current position to its end in 1 KB chunks.
            byte[] buffer = new byte[1024];
            int bytesRead = 0;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Returns false for an empty name or a failed delete, and never throws.
        /// </summary>
        private static bool TryDeleteFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    File.Delete(fileName);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        #endregion
    }

    public class WordTemplateHelper
    {
        /// <summary>
        /// The template is loaded from the input stream, and the result is written to the output
        /// only after all replacements.
        /// </summary>
        public static void PopulateTemplate(Stream docxInputStream, Stream docxOutputStream, DocumentData data)
        {
            using (DocX doc = DocX.Load(docxInputStream))
            {
                PopulateTemplate(doc, data);
                doc.SaveAs(docxOutputStream);
            }
        }

        public static void PopulateTemplate(DocX docx, DocumentData data)
        {
            // Do simple field search and replace
            foreach (KeyValuePair<string, string> kvp in data.Fields)
            {
                string placeholderOrFieldName = kvp.Key;
                // A null value becomes empty, so its placeholder is removed from the text.
                string value = kvp.Value ?? "";
                // Field replacement runs over the whole document, template rows included, before
                // tables are filled. A key that also appears in a template row is replaced there
                // first.
                docx.ReplaceText(placeholderOrFieldName, value);
            }

            // Do table population
            foreach (TableData tableData in data.Tables)
            {
                // Find a table with the specified name
                foreach (Novacode.Table table in docx.Tables)
                {
                    // Every table that contains the name is filled, not only the first.
                    int? tableNameRowIndex = FindTableNameRow(table, tableData.TableName);
                    if (tableNameRowIndex != null)
                    {
                        // Found it!  Lets populate it...
                        PopulateTable(table, (int)tableNameRowIndex, tableData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of the first row whose text contains the name, or null if no row does.
        /// </summary>
        private static int? FindTableNameRow(Novacode.Table table, string tableName)
        {
            for (int rowNum = 0; rowNum < table.Rows.Count; rowNum++)
            {
                List<int> indexes = table.Rows[rowNum].FindAll(tableName);
                if (indexes.Count > 0)
                {
                    return rowNum;
                }
            }
            return null;
        }

        /// <summary>
        /// Precondition: a row must follow the name row, or the Rows index throws.
        /// </summary>
        private static void PopulateTable(Novacode.Table table, int tableNameRowIndex, TableData tableData)
        {
            // Copy the row after the table name row...
            Novacode.Row templateRow = table.Rows[tableNameRowIndex + 1];

            foreach (RowData rowData in tableData.Rows)
            {
                    // Each RowData gets its own copy of the template row, so replacements never
                    // touch the template itself.
                    Novacode.Row copiedRow = table.InsertRow(templateRow);
                    foreach (KeyValuePair<string, string> kvp in rowData.Cells)
                    {
                        copiedRow.ReplaceText(kvp.Key, kvp.Value);
                    }
                   
            }


            // Remove the two template rows
            table.RemoveRow(tableNameRowIndex);  // Table name row
            // After the first removal, the template row shifts up into the same index, so that
            // index is removed twice. With no RowData, the table is left without these rows.
            table.RemoveRow(tableNameRowIndex);  // Template row
        }
    }
}
