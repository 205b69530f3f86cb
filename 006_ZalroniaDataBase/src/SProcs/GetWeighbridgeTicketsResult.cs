using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetWeighbridgeTicketsResult
    {
    }
}
