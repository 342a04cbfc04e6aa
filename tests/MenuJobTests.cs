namespace Tests
{
    public class MenuJobTests
    {
        [Fact]
        public void FirstStartShowsStartMenuWithEmptyToolbarAndSecondStartKeepsSave()
        {
            var host = new HostRun();
            var first = host.Run("wait 3", "show Canvas/Toolbar", "show Canvas/StartMenu");

            var toolbar = HostRun.After(first, "show Canvas/Toolbar");
            Assert.Contains("Coins text=\"0\"", toolbar);
            Assert.Contains("OpenCups text=\"0\"", toolbar);
            Assert.Contains("Level size=(0.00, 100.00)", toolbar);
            Assert.Contains("GameButton", HostRun.After(first, "show Canvas/StartMenu"));
            Assert.Contains("f\tPetrolValue\t1000", File.ReadAllText(host.SavePath));

            host.With("i", "Coins", 250);
            var second = host.Run("wait 3", "show Canvas/Toolbar");
            Assert.Contains("Coins text=\"250\"", HostRun.After(second, "show Canvas/Toolbar"));
        }
    }
}
