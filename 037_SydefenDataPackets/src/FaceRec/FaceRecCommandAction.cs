 /*
  * Names the actions that a face recognition command can request or report.
  */
 using Sydefen.Definitions; 
 using System.Windows; 

namespace Sydefen.DataPackets.FaceRec
{
    public enum FaceRecCommandAction
    {
        None,
        StartDetect,
        StopDetect,
        AddFace,
        DetectedFaces,
    }
}
