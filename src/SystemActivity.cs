/*
 * An Android screen that solves a steady-flow first-law energy balance. It reads pressure,
 * temperature, heat, work, mass, enthalpies, velocities and heights from text fields, looks up the
 * inlet enthalpy h1 from property tables, and then fills in whichever unknowns were left blank.
 * OnCreate binds the views and builds the Termodinamica object, and it enables the solve button
 * only if that succeeds. BtnSolve_Click asks that object, whose methods exchange numbers as
 * strings, whether the state is superheated vapor or compressed liquid. It then picks one or two
 * tables by pressure and interpolates linearly in temperature and pressure, logging each step to
 * the solution field.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Termodinamica1eraLey.WS;

namespace Termodinamica1eraLey
{
	[Activity(Label = "Termodinámica 1era Ley", Icon = "@drawable/Icon")]
	public class SystemActivity : Activity
	{
		/// <summary>
		/// Source of every table value; its existence checks answer "1" when found. The field stays
		/// null if its constructor throws in OnCreate.
		/// </summary>
		private Termodinamica ws;
		/// <summary>
		/// Any of these left blank reads as 0. After h1 is found, the blank ones among H2, V2, V1,
		/// Z2, Z1, Q and W are solved for.
		/// </summary>
		private EditText txtPressure;
		private EditText txtTemperature;
		private EditText txtQ;
		private EditText txtW;
		private EditText txtM;
		private EditText txtH2;
		private EditText txtH1;
		private EditText txtV2;
		private EditText txtV1;
		private EditText txtZ2;
		private EditText txtZ1;
		private Button btnSolve;
		private EditText txtSolution;
		
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.SystemActivity);

			this.txtPressure = this.FindViewById<EditText>(Resource.Id.txtPressure);
			this.txtTemperature = this.FindViewById<EditText>(Resource.Id.txtTemperature);
			this.txtQ = this.FindViewById<EditText>(Resource.Id.txtQ);
			this.txtW = this.FindViewById<EditText>(Resource.Id.txtW);
			this.txtM = this.FindViewById<EditText>(Resource.Id.txtM);
			this.txtH2 = this.FindViewById<EditText>(Resource.Id.txtH2);
			this.txtH1 = this.FindViewById<EditText>(Resource.Id.txtH1);
			this.txtV2 = this.FindViewById<EditText>(Resource.Id.txtV2);
			this.txtV1 = this.FindViewById<EditText>(Resource.Id.txtV1);
			this.txtZ2 = this.FindViewById<EditText>(Resource.Id.txtZ2);
			this.txtZ1 = this.FindViewById<EditText>(Resource.Id.txtZ1);
			this.txtSolution = this.FindViewById<EditText>(Resource.Id.txtSolution);
			this.btnSolve = this.FindViewById<Button>(Resource.Id.btnSolve);
			btnSolve.Click += new System.EventHandler(this.BtnSolve_Click);
			// The button stays disabled unless the constructor below succeeds, so the click
			// handler only runs with ws set. On failure only the exception message is shown.
			btnSolve.Enabled = false;

			try
			{
				this.ws = new Termodinamica();
				btnSolve.Enabled = true;
			}
			catch(System.Exception ex)
			{
				Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
			}
		}

		private void BtnSolve_Click(object sender, System.EventArgs e)
		{
			// tabla and tabla_sgte are assigned on every path that reaches their use. An empty
			// tabla_sgte later means the pressure matched a table exactly.
			string tabla,tabla_sgte, estado = "";
			float p = 0, p_ant = 0, p_sgte = 0,
				h_ant = 0, h1 = 0, h2 = 0,
				v1 = 0, v2 = 0, t0 = 0, t1 = 0,
				q = 0, w = 0, m = 0, t = 0,
				z1 = 0, z2 = 0;
			float t_satinterp = 0,t_satant,t_satsgte, interp = 0;
			System.Text.StringBuilder sb= new System.Text.StringBuilder();

			#region Armar Variables
			// Each blank field keeps its default of 0. A single unparsable field aborts the whole
			// solve with a message before any lookup is made.
			try
			{
				if(this.txtPressure.Text.Trim() != "")
				{
					p = float.Parse(this.txtPressure.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtTemperature.Text.Trim() != "")
				{
					t = float.Parse(this.txtTemperature.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtQ.Text.Trim() != "")
				{
					q = float.Parse(this.txtQ.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtW.Text.Trim() != "")
				{
					w = float.Parse(this.txtW.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtM.Text.Trim() != "")
				{
					m = float.Parse(this.txtM.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtH2.Text.Trim() != "")
				{
					h2 = float.Parse(this.txtH2.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtH1.Text.Trim() != "")
				{
					h1 = float.Parse(this.txtH1.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtV2.Text.Trim() != "")
				{
					v2 = float.Parse(this.txtV2.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtV1.Text.Trim() != "")
				{
					v1 = float.Parse(this.txtV1.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtZ2.Text.Trim() != "")
				{
					z2 = float.Parse(this.txtZ2.Text, System.Globalization.NumberStyles.Float);
				}
				if(this.txtZ1.Text.Trim() != "")
				{
					z1 = float.Parse(this.txtZ1.Text, System.Globalization.NumberStyles.Float);
				}
			}
			catch(System.Exception)
			{
				this.txtSolution.Text = "Los valores ingresados deben ser numéricos";
				return;
			}
			#endregion

			// Mass divides q + w in every formula below, so zero is rejected and only this message
			// is shown.
			if(m == 0)
			{
				sb.Append("El valor de la masa no puede ser 0");
			}
			else
			{
				sb.Append("Resolviendo para P=" + p.ToString() + " y T°=" + t.ToString() + "\n");

				#region Averiguar Estado y tablas a usar
				// The saturation temperature at p decides the phase: t above it means superheated
				// vapor, and t equal to or below it means compressed liquid.
				if(this.ws.ExistePresion(p.ToString()) == "1")
				{
					sb.Append("Presión encontrada en Saturación PvsT...");

					t_satinterp = float.Parse(this.ws.ObtenerTemperaturaDeSaturacionPvsT(p.ToString()));
					if(t > t_satinterp)
					{
						estado = "VAPOR SOBRECALENTADO";
					}
					else
					{
						estado = "LIQUIDO COMPRIMIDO";
					}
				}
				else if((p < float.Parse(this.ws.ObtenerMinimaPresion())) || (p > float.Parse(this.ws.ObtenerMaximaPresion())))
				{
					sb.Append("Presión fuera de los límites...");
					this.txtSolution.Text = sb.ToString();
					return;
				}
				else
				{
					p_ant = float.Parse(this.ws.ObtenerAnteriorPresionEnSaturacionPvsT(p.ToString()));
					p_sgte = float.Parse(this.ws.ObtenerSiguientePresionEnSaturacionPvsT(p.ToString()));

					t_satant = float.Parse(this.ws.ObtenerTemperaturaDeSaturacionPvsT(p_ant.ToString()));
					t_satsgte = float.Parse(this.ws.ObtenerTemperaturaDeSaturacionPvsT(p_sgte.ToString()));

					sb.Append("\nInicio de Interpolación:\n");
					sb.Append("p0 : "+p_ant.ToString()+"\t\tt0 : "+t_satant.ToString()+"\n");
					sb.Append("p1 : "+p_sgte.ToString()+"\t\tt1 : "+t_satsgte.ToString()+"\n");

					// Linear interpolation between the bracketing pressures. For example, p0=100,
					// t0=100, p1=200, t1=120 and p=150 give 100 + (20/100)*50 = 110.
					t_satinterp = t_satant + (((t_satsgte - t_satant)/(p_sgte - p_ant)) * (p - p_ant));
					sb.Append("\nTemperatura Interpolada : "+t_satinterp.ToString());

					if (t > t_satinterp)
                    {
						estado = "VAPOR SOBRECALENTADO";
                    }
                    else
                    {
						estado = "LIQUIDO COMPRIMIDO";
                    }
				}

				if(estado == "VAPOR SOBRECALENTADO")
				{
					sb.Append("\n\nES VAPOR SOBRECALENTADO\n");

					// An exact pressure uses one table. Otherwise the tables at the two
					// neighbouring pressures are fetched and blended below, and p_ant and p_sgte
					// are reused as the blend's end points.
					if(this.ws.ExistePresionEnVaporSobrecalentado(p.ToString()) == "1")
					{
						tabla = this.ws.ObtenerTablaDeVaporSoprecalentadoSegunPresion(p.ToString());
						tabla_sgte = "";
					}
					else
					{
						p_ant = float.Parse(this.ws.ObtenerAnteriorPresionEnVaporSobrecalentado(p.ToString()));
						p_sgte = float.Parse(this.ws.ObtenerSiguientePresionEnVaporSobrecalentado(p.ToString()));

						tabla = this.ws.ObtenerTablaDeVaporSoprecalentadoSegunPresion(p_ant.ToString());
						tabla_sgte = this.ws.ObtenerTablaDeVaporSoprecalentadoSegunPresion(p_sgte.ToString());
					}
				}
				else
				{
					sb.Append("\n\nES LIQUIDO COMPRIMIDO\n");

					if(this.ws.ExistePresionEnLiquidoComprimido(p.ToString()) == "1")
					{
						tabla = this.ws.ObtenerTablaDeLiquidoComprimidoSegunPresion(p.ToString());
						tabla_sgte = "";
					}
					else
					{
						p_ant = float.Parse(this.ws.ObtenerAnteriorPresionEnLiquidoComprimido(p.ToString()));
						p_sgte = float.Parse(this.ws.ObtenerSiguientePresionEnLiquidoComprimido(p.ToString()));

						tabla = this.ws.ObtenerTablaDeLiquidoComprimidoSegunPresion(p_ant.ToString());
						tabla_sgte = this.ws.ObtenerTablaDeLiquidoComprimidoSegunPresion(p_sgte.ToString());
					}
				}
				#endregion

				// Two-table case: h is first interpolated in temperature inside each table, then
				// in pressure between the two results.
				if(tabla_sgte != "")
				{
					#region Averiguar H1
					if(this.ws.ExisteTemperaturaEnTabla(tabla,t.ToString()) == "1")
					{
						sb.Append("\nTemperatura encontrada en tabla (" + p_ant.ToString() + "Kpa)\n\n");
						h1 = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t.ToString()));
						sb.Append("t : "+t.ToString()+"\t\th : "+h1.ToString()+"\n");
						h_ant = h1;
					}
					else
					{
						t0 = float.Parse(this.ws.ObtenerAnteriorTemperaturaDeTabla(tabla,t.ToString()));
						t1 = float.Parse(this.ws.ObtenerSiguienteTemperaturaDeTabla(tabla,t.ToString()));
						float h1_ant = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t0.ToString()));
						float h1_sgte = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t1.ToString()));
						sb.Append("\nUbicación de Valores en tabla anterior (" + p_ant.ToString() + "Kpa)\n\n");
						sb.Append("t0 : "+t0.ToString()+"\t\th0 : "+h1_ant.ToString()+"\n");
						sb.Append("t1 : "+t1.ToString()+"\t\th1 : "+h1_sgte.ToString()+"\n");
						// h_ant is h at t in the lower-pressure table. For example, t0=200,
						// h0=2800, t1=250, h1=2900 and t=220 give 2800 + (100/50)*20 = 2840.
						h_ant = h1_ant + (((h1_sgte - h1_ant)/(t1 - t0)) * (t - t0));
						sb.Append("\nEntalpía Interpolada en tabla anterior : "+h_ant.ToString()+"\n");
					}

					if(this.ws.ExisteTemperaturaEnTabla(tabla_sgte,t.ToString()) == "1")
					{
						sb.Append("\nTemperatura encontrada en tabla (" + p_sgte.ToString() + "Kpa)\n\n");
						float h1_sgte = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla_sgte,t.ToString()));
						sb.Append("t : "+t.ToString()+"\t\th : "+h1_sgte.ToString()+"\n");

						// Pressure interpolation between h_ant and the exact value from the upper
						// table. For example, h_ant=2840 and an upper value of 2820, with p=150
						// between 100 and 200, give 2830.
						interp = h_ant + (((h1_sgte - h_ant)/(p_sgte - p_ant)) * (p - p_ant));
						sb.Append("\nEntalpía Interpolada : "+interp.ToString()+"\n");

						h1 = interp;
					}
					else
					{
						t0 = float.Parse(this.ws.ObtenerAnteriorTemperaturaDeTabla(tabla_sgte,t.ToString()));
						t1 = float.Parse(this.ws.ObtenerSiguienteTemperaturaDeTabla(tabla_sgte,t.ToString()));
						// h1 briefly holds the upper table's lower-temperature enthalpy before it
						// is replaced by the pressure-interpolated result below.
						h1 = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla_sgte,t0.ToString()));
						float h1_sgte = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla_sgte,t1.ToString()));
						sb.Append("\nUbicación de Valores en tabla siguiente (" + p_sgte.ToString() + "Kpa)\n\n");
						sb.Append("t0 : "+t0.ToString()+"\t\th0 : "+h1.ToString()+"\n");
						sb.Append("t1 : "+t1.ToString()+"\t\th1 : "+h1_sgte.ToString()+"\n");
						interp = h1 + (((h1_sgte - h1)/(t1 - t0)) * (t - t0));
						sb.Append("\nEntalpía Interpolada en tabla siguiente : "+interp.ToString()+"\n");
						
						// Same pressure blend as in the exact-temperature branch, but using the
						// temperature-interpolated value from the upper table.
						h1 = h_ant + (((interp - h_ant)/(p_sgte - p_ant)) * (p - p_ant));
					}

					#endregion
				}
				else
				{
					#region Averiguar H1
					// Single-table case: an exact temperature reads h directly; otherwise h is
					// interpolated between the neighbouring temperatures.
					if(this.ws.ExisteTemperaturaEnTabla(tabla,t.ToString()) == "1")
					{
						h1 = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t.ToString()));
						sb.Append("t : "+t.ToString()+"\t\th : "+h1.ToString()+"\n");
					}
					else
					{
						t0 = float.Parse(this.ws.ObtenerAnteriorTemperaturaDeTabla(tabla,t.ToString()));
						t1 = float.Parse(this.ws.ObtenerSiguienteTemperaturaDeTabla(tabla,t.ToString()));
						float h1_ant = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t0.ToString()));
						float h1_sgte = float.Parse(this.ws.ObtenerEntalpiaDeTabla(tabla,t1.ToString()));
						sb.Append("\nUbicación de Valores en tabla directa (" + p.ToString() + "Kpa)\n\n");
						sb.Append("t0 : "+t0.ToString()+"\t\th0 : "+h1_ant.ToString()+"\n");
						sb.Append("t1 : "+t1.ToString()+"\t\th1 : "+h1_sgte.ToString()+"\n");
						h1 = h1_ant + (((h1_sgte - h1_ant)/(t1 - t0)) * (t - t0));
					}
					#endregion
				}
				sb.Append("\nENTALPIA CALCULADA (H1): "+h1.ToString());
				// h1 always comes from the tables, so any value typed into H1 is overwritten here.
				this.txtH1.Text = h1.ToString();

				#region Averiguar h2
				// Unknowns are solved in a fixed order from q + w = m(h2 - h1 + (v2² - v1²)/2 +
				// 9.8(z2 - z1)). Each formula uses the current values of the others, so an earlier
				// result, or 0 for a blank, feeds the later ones.
				if(this.txtH2.Text.Trim() == "")
				{
					h2 = ((q + w)/m) - ( (((v2*v2) - (v1*v1))) / 2 ) - ( 9.8f * ( z2 - z1 ) ) + h1;
					this.txtH2.Text = h2.ToString();
				}
				#endregion
				#region Averiguar V2
				if(this.txtV2.Text.Trim() == "")
				{
					// Math.Sqrt of a negative value returns NaN, which is written to the field
					// as-is.
					v2 = (float) System.Math.Sqrt( (2*( h1 - h2  + ((q + w)/m) - ( 9.8f * ( z2 - z1 ) ) )) + (v1*v1) );

					this.txtV2.Text = v2.ToString();
				}
				#endregion
				#region Averiguar V1
				if(this.txtV1.Text.Trim() == "")
				{
					// Same balance rearranged for the inlet velocity, using v2 as typed or as just
					// solved above.
					v1 = (float) System.Math.Sqrt( (v2*v2) - (2 * (((q + w)/m) - ( h2 - h1 ) - ( 9.8f * ( z2 - z1 ) ) )) );

					this.txtV1.Text = v1.ToString();
				}
				#endregion
				#region Averiguar z2
				if(this.txtZ2.Text.Trim() == "")
				{
					// z2 and z1 isolate the height difference, dividing the remaining energy per
					// unit mass by 9.8.
					z2 = z1 + ((h1 - h2 + ((q + w)/m) - (((v2*v2) - (v1*v1))) / 2 ) / 9.8f);

					this.txtZ2.Text = z2.ToString();
				}
				#endregion
				#region Averiguar z1
				if(this.txtZ1.Text.Trim() == "")
				{
					z1 = z2 - ((h1 - h2 + ((q + w)/m) - (((v2*v2) - (v1*v1))) / 2 ) / 9.8f);
					this.txtZ1.Text = z1.ToString();
				}
				#endregion
				
				#region Averiguar q
				if(this.txtQ.Text.Trim() == "")
				{
					// q and w isolate the same total. If both are blank, q is computed with w = 0,
					// and then w = total - q gives 0 again.
					q = m * ( h2 - h1 + (((v2*v2) - (v1*v1))/2) + ( 9.8f * ( z2 - z1 ) ) ) - w;
					this.txtQ.Text = q.ToString();
				}
				#endregion
				#region Averiguar w
				if(this.txtW.Text.Trim() == "")
				{
					w = m * ( h2 - h1 + (((v2*v2) - (v1*v1))/2) + ( 9.8f * ( z2 - z1 ) ) ) - q;
					this.txtW.Text = w.ToString();
				}
				#endregion
			}

			// Every path that does not return early ends here, including the zero-mass message.
			this.txtSolution.Text = sb.ToString();
		}

		/// <summary>
		/// The service proxy is released on back navigation, after which the activity
		/// finishes, and when the activity is destroyed in any other way.
		/// </summary>
		public override void OnBackPressed()
		{
			// ws can only be null here when its constructor threw in OnCreate.
			if(this.ws != null)
			{
				this.ws.Dispose();
			}

			base.OnBackPressed();
		}

		protected override void OnDestroy()
		{
			// Same guard as in OnBackPressed, for the case where construction failed.
			if(this.ws != null)
			{
				this.ws.Dispose();
			}

			base.OnDestroy();
		}
	}
}
