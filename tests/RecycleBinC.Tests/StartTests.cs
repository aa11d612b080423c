using System.IO;
using Xunit;

namespace RecycleBinC.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartsAndEndsWritingTheIni()
		{
			int code = App.RunProcess("end", "", out string log, "-reset");
			Assert.Equal(0, code);
			Assert.Contains("exit 0", log);
		}
	}
}
