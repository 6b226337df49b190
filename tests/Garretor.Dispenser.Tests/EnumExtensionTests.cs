/*
 * Checks EnumExtension's list builders on WorkType: description lists are keyed by the shift
 * labels, name lists by the member names, and the Num variants prefix the numeric value and a
 * colon, in declared order.
 */
using System.Linq;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Extensions;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    public class EnumExtensionTests
    {
        [Fact]
        public void DescriptionListsGiveTheShiftNames()
        {
            Assert.Equal(new[] { ("当班", WorkType.CurrentWork), ("白班", WorkType.DayWork), ("夜班", WorkType.NightWork) },
                EnumExtension.ToDescList<WorkType, WorkType>().Select(p => (p.Key, p.Value)));
            // Here the value type is int, so each pair carries 0, 1 or 2 instead of the enum
            // member.
            Assert.Equal(new[] { ("0:当班", 0), ("1:白班", 1), ("2:夜班", 2) },
                EnumExtension.ToNumDescList<WorkType, int>().Select(p => (p.Key, p.Value)));
        }

        [Fact]
        public void NameListsGiveTheMemberNames()
        {
            Assert.Equal(new[] { "CurrentWork", "DayWork", "NightWork" }, EnumExtension.ToList<WorkType, WorkType>().Select(p => p.Key));
            Assert.Equal(new[] { "0:CurrentWork", "1:DayWork", "2:NightWork" }, EnumExtension.ToNumList<WorkType, int>().Select(p => p.Key));
        }
    }
}
