/*
 * Appends timestamped lines to named files under persistentDataPath/SeekLog, reads back a file's
 * last line, and deletes files. Log and Read do nothing unless SceneStarter.bFileLogMode is set,
 * but Delete runs regardless.
 */
using UnityEngine;
using System;
using System.IO;

//파일로그남기기....

public class FileLog
{
        /// <summary>
        /// The directory path is built once, when the type is first initialised.
        /// </summary>
        protected static string directory = Application.persistentDataPath + "/SeekLog";

        public static void Log (string _path, string logmsg)
        {
            if (!SceneStarter.bFileLogMode) return;

            if ( false == Directory.Exists(directory) )
            {
                Directory.CreateDirectory(directory);
            }

            FileStream fileStream = null;
            // FileMode.Append creates the file if it is missing.
            fileStream = new FileStream(string.Format("{0}/{1}", directory, _path), FileMode.Append);

            StreamWriter fileWriter = new StreamWriter(fileStream);

            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

            // Each line is a millisecond timestamp, a section-sign separator, then the message.
            string msg = date + " § " + logmsg;

            fileWriter.WriteLine(msg);

            fileWriter.Close();
            fileStream.Close();
        }

        public static string Read (string _path)
        {
            if (!SceneStarter.bFileLogMode) return string.Empty;


            StreamReader _reader = File.OpenText(string.Format("{0}/{1}", directory, _path));

            bool EOF = _reader.EndOfStream;
            string output = string.Empty;
            // Each read overwrites output, so only the last line is returned, and an empty file
            // returns an empty string.
            while (EOF == false)
            {
                output = _reader.ReadLine();
                EOF = _reader.EndOfStream;
            }
            
            _reader.Close();        

            return output;
        }

        public static void Delete (string _path)
        {
            if(File.Exists(string.Format("{0}/{1}", directory, _path)))
            {
                File.Delete(string.Format("{0}/{1}", directory, _path));
            }
        }
  

}
