/*
 * Job exception kinds numbered from 1: one for a loaded job and one for an unloaded job.
 */
namespace Zalronia.Core
{
    public enum JobExceptionType
    {
        Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded = 1,
        Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded = 2
    }
}
