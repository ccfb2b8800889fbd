/*
 * Downloads images from URLs into a local folder and maps file extensions to image formats.
 * DownloadPic names the file after the text following the URL's last slash, creates the folder if
 * needed, and fetches only when that file is absent. isValidImgFile screens URLs against
 * Argus.imgFileTypes, and GetImgFormat picks a System.Drawing ImageFormat.
 */
using System;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;//Imaginformat 图片格式
using System.IO;

namespace DataAccess
{
    public  class DownLoader
    {
        public static string DownloadPic(string url,string savePath)
        {
              
          
            string fileName = url.Substring(url.LastIndexOf("/") + 1);
              
            if (string.IsNullOrEmpty(savePath))
                throw new Exception("Please set saving path");

            if (!Directory.Exists(savePath))
            {
                try
                {
                    Directory.CreateDirectory(savePath);
                }
                catch
                {
                    // An uncreatable folder yields an empty string, while an empty savePath
                    // throws.
                    return "";
                }
            }
            // No separator is inserted, so savePath needs a trailing one: "C:\imgs\" + "a.jpg".
            string filePath = savePath + fileName;
            // An existing file is kept and its path still returned.
            if (!File.Exists(filePath))
            {
                WebClient client = new WebClient();
                client.DownloadFile(url, filePath);
            }
            return filePath;
             

        }

        public static bool isValidImgFile(string url)
        {
            if (url.Length < 4) return false;
            else if (url.Substring(0, 4).ToLower() != "http"
                || Argus.imgFileTypes.IndexOf(url.Substring(url.Length - 3,3).ToLower())==-1) return false;
            else return true;
        }

        public static ImageFormat GetImgFormat(string fileName)
        {
           
            // A new-GUID format is returned for unmatched extensions such as "txt".
            ImageFormat imgFormat = new ImageFormat(Guid.NewGuid());
            string ext = fileName.Substring(fileName.LastIndexOf('.') + 1).ToLower();
            switch (ext)
            {
                case "bmp": imgFormat = ImageFormat.Bmp; break;
                case "jpg": imgFormat = ImageFormat.Jpeg; break;
                case "jpeg": imgFormat = ImageFormat.Jpeg; break;
                case "gif": imgFormat = ImageFormat.Gif; break;
                case "ico": imgFormat = ImageFormat.Icon; break;
                case "png": imgFormat = ImageFormat.Png; break;
                case "tiff": imgFormat = ImageFormat.Tiff; break;
                case "wmf": imgFormat = ImageFormat.Wmf; break;
            }
            return imgFormat;

        }

    }
}
