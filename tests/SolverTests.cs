using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Termodinamica1eraLey.Tests
{
	// Starts the web-service stand-in for the solver's tests.
	public class WebService : IDisposable
	{
		private Process server = Screen.Start("Termodinamica.exe");

		public WebService()
		{
			server.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			server.Kill();
		}
	}

	public class SolverTests : IClassFixture<WebService>
	{
		private static string Solve(params string[] fields)
		{
			return Screen.Run(new[] { "btnEnter" }.Concat(fields).Concat(new[] { "btnSolve" }).ToArray());
		}

		// At 100 kPa, a saturation row with its own table, 175 °C lies between the 150 and 200 °C rows:
		// h1 = 2776.6 + (2875.5 - 2776.6) / 50 * 25. The other fields satisfy the balance with that h1.
		[Theory]
		[InlineData("txtH2", 2735.65)]
		[InlineData("txtV2", 20)]
		[InlineData("txtV1", 10)]
		[InlineData("txtZ2", 3)]
		[InlineData("txtZ1", 5)]
		[InlineData("txtQ", 100)]
		[InlineData("txtW", -20)]
		public void SuperheatedAtATablePressureFillsTheBlankField(string blank, double expected)
		{
			string output = Solve("txtPressure 100", "txtTemperature 175", "txtM 2", "txtQ 100", "txtW -20", "txtH2 2735.65", "txtV2 20", "txtV1 10", "txtZ2 3", "txtZ1 5", blank);

			Assert.Contains("ES VAPOR SOBRECALENTADO", output);
			Assert.Equal(2826.05, Screen.Number(output, "txtH1: "), 0.01);
			Assert.Equal(expected, Screen.Number(output, blank + ": "), 0.01);
		}

		// 300 kPa lies between the 200 and 500 kPa rows and tables: Tsat = 120.21 + (151.83 - 120.21) / 3;
		// at 275 °C h is 3024.5 at 100 kPa and 3012.8 at 500 kPa, so h1 = 3024.5 - 11.7 / 2.
		[Fact]
		public void PressureBetweenTablesInterpolatesInTemperatureThenPressure()
		{
			string output = Solve("txtPressure 300", "txtTemperature 275", "txtM 1");

			Assert.Equal(130.75, Screen.Number(output, "Temperatura Interpolada : "), 0.01);
			Assert.Equal(3018.65, Screen.Number(output, "txtH1: "), 0.01);
		}

		[Fact]
		public void SaturationTemperatureIsCompressedLiquid()
		{
			string output = Solve("txtPressure 100", "txtTemperature 99.61", "txtM 1");

			Assert.Contains("ES LIQUIDO COMPRIMIDO", output);
			Assert.Equal(417.51, Screen.Number(output, "txtH1: "), 0.01);
		}

		[Fact]
		public void BlankMassSolvesNothing()
		{
			string output = Solve("txtPressure 100", "txtTemperature 175");

			Assert.Contains("txtSolution: El valor de la masa no puede ser 0", output);
			Assert.Contains("txtH1: \n", Screen.Last(output));
		}

		// Such input is reported, no table is read, and the app goes on. A comma stands for the culture's
		// thousands separator, here a wrong decimal separator.
		[Theory]
		[InlineData("txtPressure 20000", "fuera de los l")]
		[InlineData("txtPressure 1,5", "deben ser num")]
		public void PressureBeyondTheTableOrNonNumericInputIsReportedAndTheAppGoesOn(string field, string message)
		{
			string output = Screen.Run("btnEnter", field.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator), "txtTemperature 100", "txtM 1", "btnSolve", "back");

			Assert.Contains(message, output);
			Assert.DoesNotContain("ES LIQUIDO COMPRIMIDO", output);
			Assert.Contains("btnEnter: Entrar", Screen.Last(output));
		}
	}
}
