/*
 * Downloads one file on a background thread into a temporary path, resuming from bytes already on
 * disk. Once the byte count matches, it moves the file to the install folder with its final
 * suffix. DownloadStart records paths and suffixes, creates both folders and, unless the installed
 * file exists, starts DownThread.Down on a new Thread. The worker only sets a volatile flag, which
 * Update reads on the main thread.
 */
using System;
using UnityEngine;
using System.Net;
using System.Threading;
using System.IO;

public class wishDownload:MonoBehaviour
{
    private string wish_DownLoadURL;

    private string wish_Temporarypath;

    private string wish_Installpath;

    private string wish_FileName;

    private string wish_Temporarysuffix;

    private string wish_Filesuffix;

    /// <summary>
    /// Only the most recent thread is kept, so a new DownloadStart replaces the reference and stop
    /// aborts only that thread.
    /// </summary>
    private Thread wish_Thread;

    public GameObject wish_RefreshBtn;

    private DownThread wish_DownThread;

    void Update()
    {//子线程收到数据后，在主线程隐藏刷新按钮
        if (wish_DownThread != null && wish_DownThread.Receiving)
        {
            wish_DownThread.Receiving = false;
            wish_RefreshBtn.SetActive(false);
        }
    }

    public  void DownloadStart(string URL,string FileName,string Temporarypath,string Installpath, string Temporarysuffix,string Filesuffix)
    {
        // This is a process-wide setting on the static ServicePointManager, not one tied to this
        // request.
        ServicePointManager.DefaultConnectionLimit = 512;
        wish_DownLoadURL = URL;
        wish_FileName = FileName;
        wish_Temporarypath = Temporarypath;
        wish_Installpath = Installpath;
        wish_Temporarysuffix = Temporarysuffix;
        wish_Filesuffix = Filesuffix;
        CheckFolder(wish_Temporarypath);//检测临时目录是否存在
        CheckFolder(wish_Installpath);//检测目标目录是否存在
        CheckFile(wish_FileName, URL);
    }

    private void CheckFolder(string path)
    {   //检测目录是否存在
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public void CheckFile(string fileName, string url)
    {//检测文件是否存在
        // When the installed file is already present, nothing is downloaded.
        if (File.Exists(wish_Installpath + "/" + fileName + wish_Filesuffix))
        {

        }
        else
        {
            DownFile(fileName, url);
        }
    }

    private void DownFile(string fileName, string url)
    {//下载操作
        // The constructor takes fileName before name. Here the bare file name goes into fileName
        // and the full temporary path into name, which is the path Down opens.
        wish_DownThread = new DownThread(wish_RefreshBtn, fileName + wish_Temporarysuffix, wish_Temporarypath + '/' + fileName + wish_Temporarysuffix, url, wish_Filesuffix, wish_Temporarysuffix, wish_Temporarypath, wish_Installpath);
        wish_Thread = new Thread(new ThreadStart(wish_DownThread.Down));
        wish_Thread.Start();
    }

    public void stop()//强行关闭线程
    {
        if (wish_Thread != null)
            wish_Thread.Abort();
    }

    private class DownThread//需要子线程操作的类
    {
        private string name;
        private string url;
        private string fileName;
        private long DownloadByte;
        private string Filesuffix;
        private string Temporarysuffix;
        private string Temporarypath;
        private string Installpath;
        /// <summary>
        /// Bytes already on disk before this run, added to the response length in the completion
        /// check.
        /// </summary>
        private long StartLength;
        private GameObject RefreshBtn;
        public volatile bool Receiving;//已收到数据
        public DownThread(GameObject RefreshBtn,string fileName,string name, string url, string Filesuffix, string Temporarysuffix, string Temporarypath, string Installpath)//需要初始化的参数
        {
            this.fileName = fileName;
            this.name = name;
            this.url = url;
            this.Filesuffix = Filesuffix;
            this.Temporarysuffix = Temporarysuffix;
            this.Temporarypath = Temporarypath;
            this.Installpath = Installpath;
            this.RefreshBtn = RefreshBtn;
        }

        public void Down()//需要开线程进行异步操作的操作
        {

            DownloadByte = 0;
            long SPosition = 0;
            FileStream saveFileStream;
            Stream stream = null;
            if (File.Exists(name))
            {
                saveFileStream = File.OpenWrite(name);
                SPosition = saveFileStream.Length;//无副本q进度
                StartLength = saveFileStream.Length;//进度
                // Opening with OpenWrite starts at position 0, so seeking Length from Current
                // moves to the end and new bytes append.
                saveFileStream.Seek(SPosition, SeekOrigin.Current);//文件块的首部

            }
            else
            {
                saveFileStream = new FileStream(name, FileMode.Create);
                SPosition = 0;
                StartLength = 0;
            }
            try
            {
                HttpWebRequest HttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (SPosition > 0)
                {
                    // Asks the server to start at the existing byte count, so the response carries
                    // only the rest of the file.
                    HttpWebRequest.AddRange((int)SPosition);  //添加块
                }
                Debug.Log(HttpWebRequest.GetResponse().ContentType);
                stream = HttpWebRequest.GetResponse().GetResponseStream();//此方式获取的文件为真实文档大小
                byte[] nbytes = new byte[2048];
                int nReadSize = stream.Read(nbytes, 0, 2048);
                while (nReadSize > 0)
                {
                    saveFileStream.Write(nbytes, 0, nReadSize);
                    nReadSize = stream.Read(nbytes, 0, 2048);//继续获取
                    Receiving = true;
                }
#region 文件移动
                // For example, ".../Temporary/pkg.welreno" loses ".welreno", gains ".apk", and has
                // its Temporary folder replaced by the Install folder.
                string InstallFileName = name.Substring(0, name.LastIndexOf("."));
                InstallFileName = InstallFileName + Filesuffix;
                InstallFileName = InstallFileName.Replace(Temporarypath, Installpath);
#endregion
                Debug.Log(saveFileStream.Length + " " + HttpWebRequest.GetResponse().ContentLength + " " + StartLength);
                // The file counts as complete only when its length equals the bytes already
                // present plus the response's ContentLength. For example, 3000000 resumed plus
                // 7000000 received makes 10000000. Otherwise the partial file stays for the next
                // resume.
                if (File.Exists(name)&&saveFileStream.Length == (HttpWebRequest.GetResponse().ContentLength + StartLength))
                {
                    Debug.Log(name);
                    Debug.Log(InstallFileName);
                    try
                    {
                        saveFileStream.Close();
                        stream.Close();

                        File.Move(name,InstallFileName);
                    }
                    catch (Exception e)
                    {
                        saveFileStream.Close();
                        stream.Close();
                        Debug.Log(e.ToString());
                        throw;
                    }
                }
                else
                {
                    saveFileStream.Close();
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure is logged, not rethrown, and the partial file is left on disk.
                saveFileStream.Close();
                if (stream != null)
                    stream.Close();
                Debug.LogError(e.ToString());
            }
        }
    }
}
