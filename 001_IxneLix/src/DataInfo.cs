/*
 * One entry of a bundle file list (filelist.txt): the file's path relative to the bundle folder, its
 * hash and its update state (an UpdateController.UpdateStateCode as int).
 */
public class DataInfo
{
    public string DataPath;
    public string Hash;
    public int FileState;
}
