/*
 * Checks that every entry GetCaseTypes lists converts, by its Name through ConvertStringToType,
 * back to the Case.Types value its TypeId holds.
 */
using System.Linq;
using FenbeNia.CRM.Cases;
using Xunit;
using Zalronia.Core.CRM;

namespace Zalronia.Tests.CRM
{
    public class CaseTypeHelperTests
    {
        [Fact]
        public void EveryListedCaseTypeNameConvertsBackToItsType()
        {
            foreach (CaseTypeHelper.SelectedCaseType type in CaseTypeHelper.GetCaseTypes())
            {
                Assert.Equal((Case.Types)type.TypeId, CaseTypeHelper.ConvertStringToType(type.Name));
            }
        }
    }
}
