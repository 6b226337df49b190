/*
 * Checks the derived paging values of PageModel and ReportPageModel by setting properties and
 * asserting the results; the report model counts one row per started hour.
 */
using System;
using Garretor.Dispenser.Entities.Pages;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    public class PageModelTests
    {
        [Fact]
        public void PageModelCountsPagesAndTheFirstRecord()
        {
            // 45 records at 20 per page need 3 pages; on the last page First stays enabled and
            // Last does not.
            var page = new PageModel { DataTotalCount = 45, PageSize = 20, PageIndex = 3 };
            Assert.Equal((3, 41, true, false), (page.PageCount, page.PreviousCount, page.FirstEnabled, page.LastEnabled));

            page.PageIndex = 1;
            Assert.Equal((false, true), (page.FirstEnabled, page.LastEnabled));

            // A zero page size is expected to give zero pages, not a division failure.
            page.PageSize = 0;
            Assert.Equal(0, page.PageCount);
        }

        [Fact]
        public void ReportPageModelPagesTheHours()
        {
            // Only the time of day of StartTime and EndTime counts, joined to StartDate and
            // EndDate.
            var page = new ReportPageModel
            {
                StartDate = new DateTime(2026, 1, 1),
                StartTime = new DateTime(2000, 1, 1, 8, 0, 0),
                EndDate = new DateTime(2026, 1, 3),
                EndTime = new DateTime(2000, 1, 1, 5, 40, 0),
                PageSize = 20,
            };
            // 45 whole hours and the 40 minutes of the last one.
            Assert.Equal((46, 3), (page.DataTotalCount, page.PageCount));

            var expected = new[]
            {
                (new DateTime(2026, 1, 1, 8, 0, 0), new DateTime(2026, 1, 2, 4, 0, 0), 0, true),
                (new DateTime(2026, 1, 2, 4, 0, 0), new DateTime(2026, 1, 3, 0, 0, 0), 20, true),
                (new DateTime(2026, 1, 3, 0, 0, 0), new DateTime(2026, 1, 3, 5, 40, 0), 40, false),
            };
            // Each page spans 20 hours, and the last page stops at the end time.
            for (var index = 1; index <= 3; index++)
            {
                page.PageIndex = index;
                Assert.Equal(expected[index - 1], (page.StartDateTime, page.EndDateTime, page.PreviousCount, page.LastEnabled));
            }
        }
    }
}
