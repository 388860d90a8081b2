using System;
using Fentetia.Interop;
using Fentetia.Pcee.Common;
using Fentetia.Pcee.Demo;
using Xunit;

namespace Fentetia.Pcee.Demo.Tests
{
    public class CommandParserTests
    {
        private readonly IFentetiaGateway gateway = ProgramHelper.InitializeAndVerifyVersion();

        [Fact]
        public void SetActiveProfileSelectsTheDemoProfileWithTheEnableStateReadWhenRun()
        {
            var action = new CommandParser(this.gateway).GetCommand(" SetActiveProfile 1 ");
            this.gateway.IsFentetiaEnabled = false;

            action();

            Assert.Equal(241, this.gateway.ActiveProfile);
            Assert.False(this.gateway.IsFentetiaEnabled);
        }

        [Fact]
        public void SetActiveProfileRejectsAnUnknownId()
        {
            var parser = new CommandParser(this.gateway);

            Assert.Throws<InvalidOperationException>(() => parser.GetCommand("SetActiveProfile 3"));
        }

        [Fact]
        public void TextThatIsNoCommandGivesNull()
        {
            var parser = new CommandParser(this.gateway);

            Assert.Null(parser.GetCommand(null));
            Assert.Null(parser.GetCommand("SetActiveProfile"));
            Assert.Null(parser.GetCommand("SetActiveProfile 1 2"));
            Assert.Null(parser.GetCommand("SetVolume 1"));
        }

        [Fact]
        public void SetFentetiaEnableKeepsTheActiveProfileMappedToItsDemoProfile()
        {
            var parser = new CommandParser(this.gateway);

            this.gateway.SetDemoProfileAndEnable(2, false);
            parser.GetCommand("SetFentetiaEnable 1")();
            Assert.Equal(242, this.gateway.ActiveProfile);
            Assert.True(this.gateway.IsFentetiaEnabled);

            this.gateway.SetDemoProfileAndEnable(241, true);
            parser.GetCommand("SetFentetiaEnable 0")();
            Assert.Equal(241, this.gateway.ActiveProfile);
            Assert.False(this.gateway.IsFentetiaEnabled);

            this.gateway.SetDemoProfileAndEnable(7, true);
            parser.GetCommand("SetFentetiaEnable yes")();
            Assert.Equal(240, this.gateway.ActiveProfile);
            Assert.False(this.gateway.IsFentetiaEnabled);
        }
    }
}
