/*
 * Launcher screen of the app: after initializing Xamarin.Essentials and inflating the main layout,
 * it wires three buttons to navigation, an information dialog and an exit confirmation. Enter
 * opens SystemActivity through an explicit intent, About shows the credits in an alert, and Exit
 * asks for confirmation before ending the process. Permission results are forwarded to
 * Xamarin.Essentials, which depends on the Init call made in OnCreate.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Widget;

namespace Termodinamica1eraLey
{
    [Activity(Label = "Termodinámica 1era Ley", MainLauncher = true, Icon = "@drawable/Icon")]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Flag written by the About and Exit dialogs and by their button callbacks; the callbacks
        /// set it later, after the method that showed the dialog has returned.
        /// </summary>
        private bool result; // SI/NO
        Button btnEnter, btnAbout, btnExit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must run before any Xamarin.Essentials API is used, because it gives the library the
            // current activity.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.activity_main);

            // These lookups succeed only after SetContentView has inflated the layout; before it
            // they would return null.
            btnEnter = FindViewById<Button>(Resource.Id.btnEnter);
            btnAbout = FindViewById<Button>(Resource.Id.btnAbout);
            btnExit = FindViewById<Button>(Resource.Id.btnExit);

            //Enter
            btnEnter.Click += BtnEnter_Click;

            //About
            btnAbout.Click += BtnAbout_Click;

            //Exit
            btnExit.Click += BtnExit_Click;
        }

        void About()
        {
            result = true;
            string message = "Software creado por:\n\n" +
                "Carlos Mendoza, Ph.D\n" +
                "Luis Herrera, Ph.D.\n" +
                "Marta Ortega, Ph.D. (C)";


            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetTitle("Termodinámica 1era Ley");
            builder.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            builder.SetMessage(message + "\n\nGrupo de Investigación EJEMPLO.NET\nDepto. de Sistemas\nUniversidad Ejemplo (Ciudad, País) \n\n 2020");
            builder.SetPositiveButton("OK", (sender, e) => { result = false; });
            // Show returns without waiting for the user, so the next line runs first, and the OK
            // handler sets result to false only when it is tapped.
            builder.Show();
            result = true;
        }

        void Exit()
        {
            result = false;
            //creamos el alertDialog para el mensaje a mostrar
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
            alert.SetTitle("Termodinámica 1era Ley");
            alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            alert.SetMessage("Desea Salir");
            alert.SetPositiveButton("Si", (sender, e) => 
            { result = true;
                // Kills the app's own process, which ends every activity at once rather than only
                // finishing this one.
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            });
            alert.SetNegativeButton("No", (sender, e) => { result = false; });

            alert.Show();
            result = true;
        }

        #region Buttons Events
        private void BtnEnter_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(SystemActivity));
            StartActivity(intent);
        }

        private void BtnAbout_Click(object sender, System.EventArgs e)
        {
            About();
        }

        private void BtnExit_Click(object sender, System.EventArgs e)
        {
            Exit();
        }

        #endregion

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Lets Xamarin.Essentials complete any permission request it started before the base
            // class handles the result.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
