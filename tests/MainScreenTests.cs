/*
 * Runs the app in the launcher with typed commands and checks the printed screens: the main
 * buttons, the about dialog closing on OK, the exit dialog ending the app only on "Si", and Back
 * from the solver.
 */
using Xunit;

namespace Termodinamica1eraLey.Tests
{
	public class MainScreenTests
	{
		[Fact]
		public void StartShowsTheThreeButtons()
		{
			string screen = Screen.Run();

			Assert.Contains("btnEnter: Entrar [activo]", screen);
			Assert.Contains("btnAbout: Acerca de [activo]", screen);
			Assert.Contains("btnExit: Salir [activo]", screen);
		}

		[Fact]
		public void AboutShowsTheCreditsAndOkClosesThem()
		{
			string output = Screen.Run("btnAbout", "OK");

			Assert.Contains("Software creado por:", output);
			Assert.Contains("[OK]", output);
			// Last keeps only the final screen, so OK must have closed the dialog.
			Assert.DoesNotContain("[OK]", Screen.Last(output));
		}

		[Fact]
		public void ExitAsksAndOnlySiEndsTheApp()
		{
			string output = Screen.Run("btnExit", "No", "btnEnter");

			Assert.Contains("Desea Salir\n[Si] [No]", output);
			Assert.Contains("btnSolve: Resolver [activo]", Screen.Last(output));
			// After "Si" the app has ended, so btnEnter never opens the solver.
			Assert.DoesNotContain("btnSolve", Screen.Run("btnExit", "Si", "btnEnter"));
		}

		[Fact]
		public void EnterOpensTheSolverAndBackReturns()
		{
			string output = Screen.Run("btnEnter", "back");

			// A field without android:text prints as an empty string, so its line ends at the
			// colon.
			Assert.Contains("txtPressure: \n", output);
			Assert.Contains("btnSolve: Resolver [activo]", output);
			Assert.Contains("btnEnter: Entrar", Screen.Last(output));
		}
	}
}
