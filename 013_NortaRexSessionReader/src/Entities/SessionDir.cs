/*
 * Directory paths read from the Session element's attributes. TempDir and VdfDir are built by
 * plain concatenation, so BaseDir and ProjectDir must already end with a backslash; for example
 * BaseDir C:\Base\ gives C:\Base\Temp\.
 */
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class SessionDir : ISessionDir
    {
        public string ProgramFilesDir { get; set; }
        public string BaseDir { get; set; }
        public string DataDir { get; set; }
        public string PhoneDir { get; set; }
        public string SysDir { get; set; }
        public string PictureDir { get; set; }
        public string ProjectDir { get; set; }
        public string TempDir { get { return BaseDir + "Temp\\"; } }
        public string VdfDir { get { return ProjectDir + "VDF\\"; } }
    }
}
