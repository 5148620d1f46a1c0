using System;

public static class Lang
{
    [NonSerialized]
    public static string strLoading = "Loading...";
    [NonSerialized]
    public static string strConnectionFiled = "Connection failed";
    [NonSerialized]
    public static string strUploading = "Uploading...";
    [NonSerialized]
    public static string strUploadFiled = "Upload failed";
    [NonSerialized]
    public static string strUploadComplete = "Upload complete";
}
