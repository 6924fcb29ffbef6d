using CoreGraphics;
using Xunit;

namespace Shared.Tests
{
	public class CoreViewTests
	{
		[Fact]
		public void CentredFrameLayoutGetsItsNativeFrame()
		{
			TestApp.Start();
			var layout = new FrameLayout { Width = 100, Height = 50, Gravity = Gravity.Center };
			Application.MainPage.AddChidren(layout);
			Assert.Equal(new CGRect(137, 308, 100, 50), layout.RealView.Frame);
		}
	}
}
