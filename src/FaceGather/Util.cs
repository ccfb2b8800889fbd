/*
 * Static helpers that fetch a page, remove its script blocks, save it under folders that mirror
 * the URL path, and download its images into matching subfolders. GetNavigatorList returns the
 * page's href targets as absolute URLs. getArrays and RemoveScript do the regex work behind
 * extraction and cleanup. Each fetching helper builds its own HttpClient, so one Gather call
 * requests the same page in SaveSourceFile, in SavePictures and again in GetNavigatorList.
 */
using System;
using System.Text;
using DataAccess;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

namespace FaceGather
{
    public class Util
    {
        /// <summary>
        /// 保存网页的Source文件
        /// </summary>
        public static void SaveSourceFile(string url, string savingPath, bool overWrite)
        {
            // A malformed url throws here, and Gather catches it.
            System.Uri uri = new Uri(url);
            string urlPath = uri.AbsolutePath;//相对路径
            // "/left.html" gives an empty basePath, so the file lands directly in savingPath;
            // "/faces/a.html" gives basePath "\faces" and filename "a.html".
            string basePath = urlPath.Substring(0, urlPath.LastIndexOf('/')).Replace("/", "\\");//获取网站的目录
            string filename = uri.Segments[uri.Segments.Length - 1];//获取请求资源的名称

            savingPath += savingPath.EndsWith("\\") ? "" : "\\";
            string savingFilePath = savingPath + (String.IsNullOrEmpty(basePath) ? "" : basePath + "\\") + filename;

            if (!Directory.Exists(Path.GetDirectoryName(savingFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(savingFilePath));
            }

            HttpClient hc = new HttpClient(url);
            string html = hc.GetString();
            // The lazy [\s\S]*? removes each script block on its own, even across lines; the
            // pattern needs a space after "<script", so a bare "<script>" tag stays.
            html = RemoveScript(html, "<script [\\s\\S]*?</script>");//逐个移除脚本块，可跨行
            // The file is written in the encoding the client reports for this page.
            Encoding sourceEncoding = hc.CurrentEncoding;
            //保存源码到文件
            if (overWrite || !File.Exists(savingFilePath))
            {
                StreamWriter sw = new StreamWriter(savingFilePath, false, sourceEncoding);
                sw.Write(html);
                sw.Flush();
                sw.Close();
            }
            
                        /*保存源码中图片，
                        可以通过建立线程的方式*/
            Hashtable paras = new Hashtable();
            paras["url"] = url;
            paras["savingpath"] = savingPath;
                        ThreadSavePictures(paras);
        }


                /// <summary>
                /// 分析有哪些导航
                /// </summary>
                public  static string[] GetNavigatorList(string url)
                {
                    Uri uri = new Uri(url);
                    string website = uri.Scheme + "://" + uri.Authority;
                    HttpClient hc = new HttpClient(url);
                    string source = hc.GetString();
                    // Matches only double-quoted href values, and the lazy .+? stops at the first
                    // closing quote; single-quoted or unquoted links are not found.
                    string[] navArray = getArrays(source, "href=\".+?\"");
                    for (int i = 0; i < navArray.Length; i++)
                    {
                        string link = navArray[i];
                        // Links resolve against the site root, not the page: "x.html" on
                        // "/a/b.html" becomes "/x.html". Absolute links stay as they are, and one
                        // malformed link throws and fails the whole page in Gather.
                        navArray[i] = new Uri(new Uri(website + "/"), link.Replace("href=\"", "").Replace("\"", "")).AbsoluteUri;//以主站为基准解析，绝对地址保持不变
                    }
                    return navArray;
                }

                /// <summary>
                /// 开始保存网页中的图片
                /// </summary>
                public static void ThreadSavePictures(object paras)
                {
                    Hashtable tb = paras as Hashtable;
                    // These keys are the ones SaveSourceFile fills in.
                    string url = tb["url"].ToString();
                    string savingPath = tb["savingpath"].ToString();
                    SavePictures(url, savingPath);
                }

        /// <summary>
        /// 抓取页面图片
        /// </summary>
        public static void SavePictures(string url,string savingPath)
        {
            Uri uri = new Uri(url);

            savingPath += savingPath.EndsWith("\\") ? "" : "\\";//保证保存的路径包含反斜杠

            HttpClient hc = new HttpClient(url);
            string source = hc.GetString();
            // Takes each whole img tag, even one spread over several lines.
            string[] imgArray = getArrays(source, "<img (.|\\s)+?>");
            string picurl = "";
            for (int i = 0; i < imgArray.Length; i++ )
            {
                string picSavingPath = savingPath;
                string pic = imgArray[i];
                // The first space-separated token containing "src" wins; the two RemoveScript
                // passes turn src="pics/a.gif" into pics/a.gif. The else branch clears pic, so a
                // tag with no such token is skipped.
                string[] temp=pic.Split(' ');
                foreach (string tp in temp)
                {
                    if (tp.IndexOf("src") != -1)
                    {
                        pic = RemoveScript(RemoveScript(tp, "src=['\"]?"), "['\"]?\\>?");
                        break;
                    }
                    else
                    {
                        pic = "";
                    }
                }
                if (String.IsNullOrEmpty(pic))
                    continue;
                //以页面地址为基准解析图片地址，保存位置取其在站点中的路径
                Uri picUri = new Uri(uri, pic);
                pic = picUri.AbsolutePath.TrimStart('/');
                //处理图片保存位置
                if (pic.IndexOf('/') != -1)
                {
                    //获取图片的相对目录
                    picSavingPath += pic.Substring(0,pic.LastIndexOf("/")+1).Replace('/', '\\');
                }
                picurl = picUri.AbsoluteUri;
                try
                {
                    // A picture whose folder resolves outside savingPath is skipped.
                    if (!IsWithinFolder(picSavingPath, savingPath))
                        continue;
                    DownLoader.DownloadPic(picurl, picSavingPath);
                }
                catch { }
            }
        }

        private static bool IsWithinFolder(string path, string baseFolder)
        {
            // Both full paths get a trailing separator, so "D:\Faces2\" is not taken as inside
            // "D:\Faces\"; the comparison ignores case.
            string baseFull = Path.GetFullPath(baseFolder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()))
                full += Path.DirectorySeparatorChar;
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        public static void DownLoadPicture(string picPath, string savePath)
        {
            // Calls the same downloader that SavePictures uses.
            DownLoader.DownloadPic(picPath, savePath);
        }
        #region 正则处理
        /// <summary>
        /// 正则搜索，范围源代码
        /// </summary>
        public static string[] getArrays(string source,string pattern)
        {
            // Match texts come back in source order with duplicates kept; with no match the array
            // is empty. A repeated link is skipped by Gather's log check once the first copy is
            // logged.
            ArrayList alist = new ArrayList();
            // IgnoreCase lets "HREF=" and "<IMG" match; Multiline changes only ^ and $.
            Regex re = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = re.Matches(source);
            foreach (Match match in mc)
            {
                alist.Add(match.Value);
            }
            return (string[])alist.ToArray(typeof(string));
        }

        public static string RemoveScript(string source, string pattern)
        {
            Regex re = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Every match is replaced with nothing; this serves both to remove script blocks and
            // to trim src tokens.
            source = re.Replace(source, "");
            return source;
        }
        #endregion
    }
}
