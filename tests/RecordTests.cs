using Xunit;
using ZENTEFEN;

namespace Tests
{
    public class RecordTests
    {
        [Fact]
        public void Prova()
        {
            Assert.Equal(64, TRACCIATO.ARC_LUNGHEZZA);
        }
    }
}
