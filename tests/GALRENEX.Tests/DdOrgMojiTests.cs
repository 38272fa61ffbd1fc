using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    public class DdOrgMojiTests
    {
        [Fact]
        public void MixedLineMapsToJisCellsAsciiCellsAndLineBreak()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // Full-width: JIS row/cell order (あ = 4-2, 漢 = 20-33); half-width: 10000 + ASCII - 0x20,
            // half-width kana 10000 + code - 0x40; \r\n is one break; a kanji past row 60 draws 〓.
            int[] num = new DdOrgMoji().GetCharNum("あA漢\r\nｱ漾".ToCharArray());
            Assert.Equal(new[] { 283, 10033, 1818, -1, 10113, 107 }, num);
        }
    }
}
