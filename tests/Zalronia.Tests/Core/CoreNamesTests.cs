/*
 * Pins how case types turn into text and back, what ConvertStringToType does with empty or
 * unmatched text, and the shape of the case-type list. It also pins which values the IsNullOrZero
 * extension treats as null or zero.
 */
using System;
using System.Linq;
using FenbeNia.CRM.Cases;
using Zalronia.Core;
using Zalronia.Core.CRM;
using Xunit;

namespace Zalronia.Tests.Core
{
    public class CoreNamesTests
    {
        [Fact]
        public void EveryCaseTypeConvertsToItsNameAndBack()
        {
            foreach (Case.Types type in Enum.GetValues(typeof(Case.Types)))
            {
                // A round trip over every enum member: any member whose name text is shared or
                // unreadable by ConvertStringToType fails here.
                Assert.Equal(type, CaseTypeHelper.ConvertStringToType(CaseTypeHelper.ConvertTypeToString(type)));
            }

            Assert.Equal("Trade Conrtact", CaseTypeHelper.ConvertTypeToString(Case.Types.TradeContract));
            // Besides names, the enum's number written as text is accepted and gives back that
            // member.
            Assert.Equal(Case.Types.MaterialJob, CaseTypeHelper.ConvertStringToType(((int)Case.Types.MaterialJob).ToString()));
        }

        [Fact]
        public void CaseTypeTextWithoutAMatchIsRejectedAndEmptyTextAsksForText()
        {
            // Null and empty text both give RequireText rather than an exception.
            Assert.Equal(Case.Types.RequireText, CaseTypeHelper.ConvertStringToType(null));
            Assert.Equal(Case.Types.RequireText, CaseTypeHelper.ConvertStringToType(""));
            // Lower-case "skip order" is rejected although "Skip Order" is the listed name, so the
            // match follows letter case.
            Assert.Throws<ArgumentException>(() => CaseTypeHelper.ConvertStringToType("skip order"));
        }

        [Fact]
        public void CaseTypeListHoldsEachTypeOnceWithItsStoredNumber()
        {
            var types = CaseTypeHelper.GetCaseTypes();

            // One list entry per enum member, so no member is missing or listed twice.
            Assert.Equal(Enum.GetValues(typeof(Case.Types)).Length, types.Count);
            // The list must already come in ascending TypeId order; comparing it with its own
            // sorted copy checks that.
            Assert.Equal(types.Select(t => t.TypeId).OrderBy(i => i), types.Select(t => t.TypeId));
            Assert.Equal("Skip Order", types.Single(t => t.TypeId == (int)Case.Types.SkipOrder).Name);
        }

        [Fact]
        public void NullOrZeroCoversNullDbNullAndZeroOfAnyNumberType()
        {
            // Zero counts whatever its numeric type (decimal, nullable long, double), as do null
            // and DBNull. A non-zero number, negative or small, and a non-numeric string are not
            // null or zero.
            Assert.True(((decimal?)null).IsNullOrZero());
            Assert.True(DBNull.Value.IsNullOrZero());
            Assert.True(0m.IsNullOrZero());
            Assert.True(((long?)0).IsNullOrZero());
            Assert.True(0.0.IsNullOrZero());
            Assert.False(((decimal?)0.01m).IsNullOrZero());
            Assert.False(((double?)-2).IsNullOrZero());
            Assert.False("LOAD".IsNullOrZero());
        }
    }
}
