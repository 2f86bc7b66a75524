namespace calrivel.jbdict.uploader {
   /// <summary>
   /// Data of a file to upload.
   /// </summary>
   public class UploadFileData {
      /// <summary>
      /// This starts as an empty string, so ToString never returns null unless FileName is later
      /// set to null.
      /// </summary>
      private string fileName = string.Empty;
      private long fileSize;
      private bool fileSaved;

      /// <summary>
      /// Gets or sets the file name.
      /// </summary>
      public string FileName {
         get { return fileName; }
         set { fileName = value; }
      }

      /// <summary>
      /// Gets or sets the file size.
      /// </summary>
      public long FileSize {
         get { return fileSize; }
         set { fileSize = value; }
      }

      /// <summary>
      /// Gets or sets whether the file is saved.
      /// </summary>
      public bool FileSaved {
         get { return fileSaved; }
         set { fileSaved = value; }
      }

      /// <summary>
      /// Returns the file name.
      /// </summary>
      /// <returns></returns>
      public override string ToString() {
         return fileName;
      }
   }
}
