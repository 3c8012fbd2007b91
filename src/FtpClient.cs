/*
 * Uploads one local file to an FTP server synchronously: the whole file is read into memory, sent
 * as the body of one binary upload request, and the server's reply is awaited before the method
 * returns.
 */
using System;
using System.IO;
using System.Net;

/// <summary>
/// FTP上传：把本地文件传到 url 目录（以 / 结尾）下，文件名 remoteName。成功返回 ""，失败返回错误文本。
/// 同步执行，调用方会等它结束。
/// </summary>
public static class FtpClient
{
    private const int TimeoutMs = 15000;

    public static string UploadFile(string localPath, string remoteName, string url, string user, string password)
    {
        try
        {
            byte[] data = File.ReadAllBytes(localPath);
#pragma warning disable SYSLIB0014 // FtpWebRequest 已过时，但仍是 .NET 自带的 FTP 客户端
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url + remoteName);
#pragma warning restore SYSLIB0014
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(user, password);
            request.UseBinary = true;
            // With KeepAlive off, each call opens and closes its own connection; the
            // connect/response wait and the read/write wait both use the same 15 seconds.
            request.KeepAlive = false;
            request.Timeout = TimeoutMs;
            request.ReadWriteTimeout = TimeoutMs;
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // 服务器拒绝时 GetResponse 抛出 WebException
            request.GetResponse().Close();
            return "";
        }
        catch (Exception e)
        {
            // Any failure, from a missing local file to a refused login or a timeout, comes back
            // as its message.
            return e.Message;
        }
    }
}
