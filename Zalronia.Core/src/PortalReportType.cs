/*
 * Portal report kinds; PortalUsers (0) is the only member.
 */
using Zalronia.Core;

namespace Zalronia.Core
{
    public enum PortalReportType
    {
        PortalUsers = 0
    }
}
