using MarketManager.Ui;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class ControlsTests
    {
        private class MinMaxButton : CustomMinMaxWindowUIElement
        {
            public MinMaxButton() : base(null) { }

            public bool Press() { return ButtonClick(); }
        }

        [Fact]
        public void AMinMaxButtonWithoutClickHandlerIgnoresTheClick()
        {
            Assert.False(new MinMaxButton().Press());
        }
    }
}
