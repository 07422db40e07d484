/*
 * Groups file info, an open stream and a string value.
 */
using UnityEngine;
using System.IO;

public class statusfile
{
    public FileInfo fileinfo = null;
    public FileStream stream = null;
    public string value = null;
}
