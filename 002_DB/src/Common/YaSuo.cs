/*
 * Builds zip archives and extracts them with SharpZipLib. ZipFileMain reads each listed file whole
 * from the ConnectionStr.GetPath() directory and writes it as an entry with a precomputed size and
 * CRC-32. UnZip and UnZip1 stream each entry in 2048-byte chunks into a flat target folder. UnZip
 * resolves both the archive and the target under ConnectionStr.GetPath(), while UnZip1 takes the
 * archive and folder paths as given.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace DB.Common
{
    public static class YaSuo
    {
        /// <summary>
        /// 文件压缩main
        /// </summary>
        /// <param name="filenames"></param>
        /// <param name="name"></param>
        /// <param name="Level"></param>
        public static void ZipFileMain(string[] filenames, string name, int Level)
        {
            // The archive is created before any input is read, so it exists even if a later file
            // fails; the finally block still finishes and closes it.
            ZipOutputStream ZipStream = new ZipOutputStream(File.Create(ConnectionStr.GetPath() + "//" + name));
            Crc32 crc = new Crc32();
            // Level is handed straight to SharpZipLib's deflate setting, where 0 stores and 9
            // compresses most.
            ZipStream.SetLevel(Level);
            try
            {
                foreach (string file in filenames)
                {
                    FileStream fileStream = File.OpenRead(ConnectionStr.GetPath() + "//" + file);
                    // The buffer is sized to the whole file, so each input is held in memory at
                    // once.
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);
                    // Only the file name is kept as the entry name, so directory parts of the
                    // listed paths do not appear in the archive.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                    entry.DateTime = DateTime.Now;
                    entry.Size = fileStream.Length;
                    fileStream.Close();
                    // The CRC is reset per file and computed over the buffer before PutNextEntry,
                    // so the entry header carries the size and checksum.
                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    ZipStream.PutNextEntry(entry);
                    ZipStream.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // The exception is rethrown unchanged after the finally block closes the archive.
                throw;
            }
            finally
            {
                ZipStream.Finish();
                ZipStream.Close();
            }
        }

        public static void UnZip1(string ZipPath, string Path)
        {
            //解压文件到指定的目录
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipPath)))
            {
                ZipEntry theEntry;
                // GetNextEntry returns null after the last entry, which ends extraction.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    //可以读二级子文件，但是创建不了目录
                    string fileName = System.IO.Path.GetFileName(theEntry.Name);//最后文件名称
                    //创建文件目录
                    Directory.CreateDirectory(Path);

                    // Directory entries have an empty file name and are skipped, so only files are
                    // written.
                    if (fileName != String.Empty)
                    {
                        // The folder and name are joined with no separator, so Path must end with
                        // one; a file of the same name is overwritten.
                        FileStream streamWriter = File.Create(Path + fileName);
                        int size = 2048;
                       
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns at most 2048 bytes of the current entry and 0 at its
                            // end.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                streamWriter.Close();
                                streamWriter.Dispose();
                                break;
                            }
                        }
                        streamWriter.Close();
                        streamWriter.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 文件解压缩
        /// </summary>
        /// <param name="ZipPath"></param>
        /// <param name="Path"></param>
        public static void UnZip(string ZipPath, string Path)
        {
            //解压文件到指定的目录
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ConnectionStr.GetPath() + "//" + ZipPath)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    //可以读二级子文件，但是创建不了目录
                    string fileName = System.IO.Path.GetFileName(theEntry.Name);//最后文件名称
                    if (fileName != String.Empty)
                    {
                        // Both the archive and this target sit under ConnectionStr.GetPath(), and
                        // Path again must end with a separator.
                        FileStream streamWriter = File.Create(ConnectionStr.GetPath() + "//" + Path + fileName);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // A result of 0 marks the end of this entry and closes its output file
                            // before the next entry.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                streamWriter.Close();
                                streamWriter.Dispose();
                                break;
                            }
                        }
                        streamWriter.Close();
                        streamWriter.Dispose();
                    }
                }
            } 
        }
    }
}
