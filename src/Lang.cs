/*
 * Holds the loading and upload status texts as static strings, shared by the whole program and
 * changeable at run time.
 */
using System;

public static class Lang
{
    [NonSerialized]
    public static string strLoading = "Loading...";
    [NonSerialized]
    public static string strConnectionFailed = "Connection failed";
    [NonSerialized]
    public static string strUploading = "Uploading...";
    [NonSerialized]
    public static string strUploadFailed = "Upload failed";
    [NonSerialized]
    public static string strUploadComplete = "Upload complete";
}
