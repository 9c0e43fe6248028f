/*
 * Read-only directory paths of the session; TempDir and VdfDir are derived from BaseDir and
 * ProjectDir rather than read from the file.
 */
namespace NortaRex.SessionReader.Interfaces
{
    public interface ISessionDir
    {
        string ProgramFilesDir { get; }
        string BaseDir { get; }
        string DataDir { get; }
        string PhoneDir { get; }
        string SysDir { get; }
        string PictureDir { get; }
        string ProjectDir { get; }
        string TempDir { get; }
        string VdfDir { get; }
    }
}
