using Xunit;

// Group E: venues.
public class VenueTests
{
    const string List = "Canvas/HomePage/ShouyePage/List";

    [Fact]
    public void E1_VenueListPagesByDragUpAndRefreshesByDragDown()
    {
        using (var run = new AppRun(AppRun.Data()))
        {
            string[] screens = AppRun.Screens(run.Start(AppRun.Home + "show; drag " + List + " 3000; wait 2; show; drag " + List + " -3000; wait 2; show"));
            Assert.Contains(List + "/Content/Fishpond_Item(Clone)[4]/Name \"府河江河钓段\"", screens[0]);
            Assert.DoesNotContain("Fishpond_Item(Clone)[5]", screens[0]);
            Assert.Contains(List + "/Content/Fishpond_Item(Clone)[6]/Name \"双流路亚基地\"", screens[1]);
            Assert.Contains("Fishpond_Item(Clone)[4]/Name", screens[2]);
            Assert.DoesNotContain("Fishpond_Item(Clone)[5]", screens[2]);
            Assert.Contains("getFishFarmList page=1", run.ServerLog);
        }
    }
}
