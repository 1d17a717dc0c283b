/*
 * Checks that events logged through AnalyticsManager reach the console plugin as text lines, one
 * with its parameters and one without.
 */
using System;
using System.IO;
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using Xunit;

namespace peldador.Tests
{
	public class AnalyticsTests
	{
		[Fact]
		public void AParametrizedEventReachesTheConsolePluginWithItsParameters() {
			TestScene.Fresh();
			AnalyticsManager.Initialize(new UnityConsolePlugin());
			var output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output goes to a StringWriter and is put back in finally, so a failing log
			// call still leaves the process console as it was.
			Console.SetOut(output);
			try {
				AnalyticsManager.LogEventWithParameters(new KilledGnome(true));
				AnalyticsManager.LogEvent(new KilledGnome(false));
			} finally {
				Console.SetOut(console);
			}
			Assert.Contains("ANALYTICS:EVENT:KilledGnome:PARAMETERS:CollectedDiamonds=True\n", output.ToString());
			// The plain LogEvent still writes the PARAMETERS: tag, with nothing after it.
			Assert.Contains("ANALYTICS:EVENT:KilledGnome:PARAMETERS:\n", output.ToString());
		}
	}
}
