using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class sp_Get_MaterialJobsForWeighbridgeResult
    {
    }
}
