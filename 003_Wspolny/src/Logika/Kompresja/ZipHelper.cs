/*
 * Wraps SharpZipLib to turn one stream or byte array into a one-entry zip archive in memory, to
 * unpack a zip stream into one memory stream, and to extract a zip file into a directory. The
 * byte-array helpers open a MemoryStream over the input, hand it to the stream overloads, and copy
 * the result out with ToArray. Every stream method leaves the caller's input stream open and
 * returns a new MemoryStream rewound to position 0.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Wspolny.Komunikaty;

namespace Wspolny.Logika.Kompresja
{
    public class ZipHelper
    {
        /// <summary>
        /// Passing a third argument selects the overload with the optional level, so this
        /// compresses at level 9 under the entry name "byteArray".
        /// </summary>
        public static byte[] KompresujDoZip(byte[] aDaneWej)
        {
            using (MemoryStream ms = new MemoryStream(aDaneWej))
                return Kompresuj(ms, "byteArray", 9).ToArray();
        }

        /// <summary>
        /// All entries of the archive are joined into one array; for an archive made by
        /// KompresujDoZip that is the original bytes.
        /// </summary>
        public static byte[] DekompresujZip(byte[] aDaneWej)
        {
            using (MemoryStream ms = new MemoryStream(aDaneWej))
                return Dekompresuj(ms, "byteArray").ToArray();
        }

        /// <summary>
        /// Existing files in the target directory are replaced without asking, and the last
        /// argument restores each entry's stored time on the extracted files.
        /// </summary>
        public static void DekompresujPlik(string aSciezkaZip, string aSciezkaDocelowa)
        {
            FastZip fastZip = new FastZip();
            fastZip.ExtractZip(aSciezkaZip, aSciezkaDocelowa, FastZip.Overwrite.Always, null, null, null, true);
        }

        /// <summary>
        /// Copies from the input's current position to its end, so a reused stream must be
        /// positioned first. Levels run from 0 (no compression) to 9 (smallest), and a null level
        /// falls back to 3. The entry time is the local clock at the moment of the call.
        /// </summary>
        public static MemoryStream Kompresuj(MemoryStream aWejscie, string aNazwaWej, int? aStopienKompresji = null)
        {
            MemoryStream memStrOutput = new MemoryStream();
            ZipOutputStream zipOutStream = new ZipOutputStream(memStrOutput);

            if (aStopienKompresji != null)
                zipOutStream.SetLevel((int)aStopienKompresji);
            else zipOutStream.SetLevel(3);

            ZipEntry newEntry = new ZipEntry(aNazwaWej);
            newEntry.DateTime = DateTime.Now;

            zipOutStream.PutNextEntry(newEntry);
            StreamUtils.Copy(aWejscie, zipOutStream, new byte[65535]);
            zipOutStream.CloseEntry();
            zipOutStream.IsStreamOwner = false;  // False stops the Close also Closing the underlying stream.
            zipOutStream.Close();          // Must finish the ZipOutputStream before using memStrOutput.

            memStrOutput.Position = 0;
            return memStrOutput;
        }

        public static MemoryStream Kompresuj(MemoryStream aWejscie, string aNazwaWej)
        {
            MemoryStream memStrOutput = new MemoryStream();
            ZipOutputStream zipOutStream = new ZipOutputStream(memStrOutput);
            // Unlike the overload above, the entry is closed and the output rewound even when the
            // copy throws; the level is fixed at 9 and Zip64 extensions are not written.
            try
            {
                zipOutStream.SetLevel(9);
                zipOutStream.UseZip64 = UseZip64.Off;

                ZipEntry newEntry = new ZipEntry(aNazwaWej);
                newEntry.CompressionMethod = CompressionMethod.Deflated;

                newEntry.DateTime = DateTime.Now;

                zipOutStream.PutNextEntry(newEntry);
                StreamUtils.Copy(aWejscie, zipOutStream, new byte[65535]);
            }
            finally
            {
                zipOutStream.CloseEntry();
                zipOutStream.IsStreamOwner = false;  // False stops the Close also Closing the underlying stream.
                zipOutStream.Close();          // Must finish the ZipOutputStream before using memStrOutput.

                memStrOutput.Position = 0;
            }
            return memStrOutput;
        }

        /// <summary>
        /// Same steps as the MemoryStream overload for any readable stream, such as a file; a call
        /// with a MemoryStream binds to the more specific overload instead.
        /// </summary>
        public static MemoryStream Kompresuj(Stream aWejscie, string aNazwaWej)
        {
            MemoryStream memStrOutput = new MemoryStream();
            ZipOutputStream zipOutStream = new ZipOutputStream(memStrOutput);
            try
            {
                zipOutStream.SetLevel(9);
                zipOutStream.UseZip64 = UseZip64.Off;

                ZipEntry newEntry = new ZipEntry(aNazwaWej);
                newEntry.CompressionMethod = CompressionMethod.Deflated;

                newEntry.DateTime = DateTime.Now;

                zipOutStream.PutNextEntry(newEntry);
                StreamUtils.Copy(aWejscie, zipOutStream, new byte[65535]);
            }
            finally
            {
                zipOutStream.CloseEntry();
                zipOutStream.IsStreamOwner = false;  // False stops the Close also Closing the underlying stream.
                zipOutStream.Close();          // Must finish the ZipOutputStream before using memStrOutput.

                memStrOutput.Position = 0;
            }
            return memStrOutput;
        }

        /// <summary>
        /// Reads entries in archive order and appends each one's bytes to the same output, so a
        /// multi-entry archive comes back as one concatenated stream with no entry boundaries.
        /// </summary>
        public static MemoryStream Dekompresuj(MemoryStream aWejscie, string aNazwaWej)
        {
            MemoryStream memStrOutput = new MemoryStream();
            ZipInputStream zipInStream = new ZipInputStream(aWejscie);
            ZipEntry entry;

            while ((entry = zipInStream.GetNextEntry()) != null)
            {
                StreamUtils.Copy(zipInStream, memStrOutput, new byte[65535]);
            }

            zipInStream.IsStreamOwner = false;  // False stops the Close also Closing the underlying stream.
            zipInStream.Close();

            memStrOutput.Position = 0;
            return memStrOutput;
        }

        /// <summary>
        /// Same as the MemoryStream overload for any readable stream; the result is a MemoryStream
        /// typed as Stream.
        /// </summary>
        public static Stream Dekompresuj(Stream aWejscie, string aNazwaWej)
        {
            MemoryStream memStrOutput = new MemoryStream();
            ZipInputStream zipInStream = new ZipInputStream(aWejscie);
            ZipEntry entry;

            while ((entry = zipInStream.GetNextEntry()) != null)
            {
                StreamUtils.Copy(zipInStream, memStrOutput, new byte[65535]);
            }

            zipInStream.IsStreamOwner = false;  // False stops the Close also Closing the underlying stream.
            zipInStream.Close();

            memStrOutput.Position = 0;
            return memStrOutput;
        }
    }
}
