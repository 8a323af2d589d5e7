// Stand-in for the Termodinamica SOAP web service that the app's proxy (WS.Termodinamica) calls: answers its
// SOAP 1.1 calls on http://localhost:8733/Termodinamica.asmx from the steam tables in tablas.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Termodinamica
{
	class Tabla
	{
		public string Tipo, Nombre;
		public float Presion;
		public List<float[]> Filas = new List<float[]>();
	}

	static class Program
	{
		static List<Tabla> tablas = new List<Tabla>();

		static void Main()
		{
			foreach (string linea in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tablas.txt")).Where(l => !l.StartsWith("#")))
			{
				string[] c = linea.Split(' ');
				if (char.IsLetter(c[0][0]))
				{
					tablas.Add(new Tabla { Tipo = c[0], Presion = float.Parse(c[1], CultureInfo.InvariantCulture), Nombre = c[2] });
				}
				else
				{
					tablas.Last().Filas.Add(new[] { float.Parse(c[0], CultureInfo.InvariantCulture), float.Parse(c[1], CultureInfo.InvariantCulture) });
				}
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:8733/");
			listener.Start();
			Console.WriteLine("Termodinamica: http://localhost:8733/Termodinamica.asmx");
			while (true)
			{
				HttpListenerContext contexto = listener.GetContext();
				XmlDocument peticion = new XmlDocument();
				peticion.Load(contexto.Request.InputStream);
				XmlNode llamada = peticion.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
				string resultado = Responder(llamada.LocalName, llamada.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray());
				byte[] respuesta = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
					+ llamada.LocalName + "Response xmlns=\"http://tempuri.org/\"><" + llamada.LocalName + "Result>" + resultado + "</" + llamada.LocalName + "Result></"
					+ llamada.LocalName + "Response></soap:Body></soap:Envelope>");
				contexto.Response.ContentType = "text/xml; charset=utf-8";
				// Closes each connection: an idle one kept by Mono's client stalls the app's exit.
				contexto.Response.KeepAlive = false;
				contexto.Response.OutputStream.Write(respuesta, 0, respuesta.Length);
				contexto.Response.Close();
			}
		}

		// The call's name tells the rows it works in: a named table (T h), the pressures of the superheated or
		// compressed-liquid tables, or the saturation table (P T). Its last argument is the key looked up;
		// where nothing is found the answer is "0", or "" for a table's name.
		static string Responder(string llamada, string[] argumentos)
		{
			float clave = argumentos.Length > 0 ? float.Parse(argumentos.Last()) : 0;
			string tipo = llamada.Contains("Vapor") ? "V" : llamada.Contains("Liquido") ? "L" : "S";
			if (llamada.StartsWith("ObtenerTablaDe"))
			{
				return tablas.Where(t => t.Tipo == tipo && t.Presion == clave).Select(t => t.Nombre).DefaultIfEmpty("").First();
			}
			IEnumerable<float[]> filas = llamada.EndsWith("Tabla") ? tablas.Where(t => t.Nombre == argumentos[0]).SelectMany(t => t.Filas)
				: tipo == "S" ? tablas[0].Filas
				: tablas.Where(t => t.Tipo == tipo).Select(t => new[] { t.Presion, 0 });
			IEnumerable<float> claves = filas.Select(f => f[0]);
			if (llamada.StartsWith("Existe"))
			{
				return claves.Contains(clave) ? "1" : "0";
			}
			float valor = llamada.StartsWith("ObtenerAnterior") ? claves.Where(k => k < clave).DefaultIfEmpty(0).Max()
				: llamada.StartsWith("ObtenerSiguiente") ? claves.Where(k => k > clave).DefaultIfEmpty(0).Min()
				: llamada == "ObtenerMinimaPresion" ? claves.Min()
				: llamada == "ObtenerMaximaPresion" ? claves.Max()
				: filas.Where(f => f[0] == clave).Select(f => f[1]).DefaultIfEmpty(0).First();
			return valor.ToString();
		}
	}
}
