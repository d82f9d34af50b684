using ElteRo;
using System;
using System.IO;
using System.Text;

namespace DataObjects
{
	/// <summary>
	/// Rekord raportu flotowego VAT
	/// </summary>
	public class RepVatRecord : ISerialize
	{
		/// <summary>
		/// ID zdarzenia
		/// </summary>
		public int IdEvent = -1;
		/// <summary>
		/// ID pracownika
		/// </summary>
		public int IdWorker = -1;
		/// <summary>
		/// Tekst zdarzenia jako słownik
		/// </summary>
		public int IdEventDesc = -1;
		/// <summary>
		/// Godzina startu przejazdu
		/// </summary>
		public int RouteStart;
		/// <summary>
		/// Godzina końca przejazdu
		/// </summary>
		public int RouteStop;
		/// <summary>
		/// Nazwa celu podrózy
		/// </summary>
		public string RouteTarget = "";
		/// <summary>
		/// Adres wyjazdu
		/// </summary>
		public string RouteFrom = "";
		/// <summary>
		/// Adres przyjazdu
		/// </summary>
		public string RouteTo = "";
		/// <summary>
		/// Długość przejazdu w km
		/// </summary>
		public float Distance;
		/// <summary>
		/// Szeroka geograficzna początku przejazdu
		/// po skorygowaniu odległości miast
		/// </summary>
		public double LatitudeStart = 361;
		/// <summary>
		/// Dłuka geograficzna początku przejazdu
		/// po skorygowaniu odległości miast
		/// </summary>
		public double LongitudeStart = 361;
		/// <summary>
		/// Szeroka geograficzna końcac przejazdu
		/// po skorygowaniu odległości miast
		/// </summary>
		public double LatitudeStop = 361;
		/// <summary>
		/// Dłuka geograficzna końca przejazdu
		/// po skorygowaniu odległości miast
		/// </summary>
		public double LongitudeStop = 361;
		/// <summary>
		/// Stan licznika na zakończenie zdarzenia/przejazdu
		/// </summary>
		public double Odometer;

		/// <summary>
		/// Konstruktor domyślny
		/// </summary>
		public RepVatRecord()
		{ }

		/// <summary>
		/// Utworzenie kopii
		/// </summary>
		/// <returns>Kopia</returns>
		public RepVatRecord Clone()
		{
			// Field-by-field copy. Strings are immutable, so sharing them does not link the two
			// records.
			return new RepVatRecord()
			{
				IdEvent = IdEvent,
				IdWorker = IdWorker,
				IdEventDesc = IdEventDesc,
				RouteStart = RouteStart,
				RouteStop = RouteStop,
				RouteTarget = RouteTarget,
				RouteFrom = RouteFrom,
				RouteTo = RouteTo,
				Distance = Distance,
				LatitudeStart = LatitudeStart,
				LongitudeStart = LongitudeStart,
				LatitudeStop = LatitudeStop,
				LongitudeStop = LongitudeStop,
				Odometer = Odometer
			};
		}

		/// <summary>
		/// Bounds are inclusive, so latitude 90 with longitude -180 passes. The 361 default fails
		/// either check, so LocStartCorrect and LocStopCorrect stay false until real coordinates
		/// are set. NaN also fails, because any comparison with NaN is false.
		/// </summary>
		private bool IsLocationCorrect(double lat, double lon)
		{ return (Math.Abs(lat) <= 90 && Math.Abs(lon) <= 180); }

		/// <summary>
		/// Informacja czy współrzędne startowe są prawidłowe
		/// </summary>
		public bool LocStartCorrect
		{ get { return IsLocationCorrect(LatitudeStart, LongitudeStart); } }
		/// <summary>
		/// Informacja czy współrzędne końcowe są prawidłowe
		/// </summary>
		public bool LocStopCorrect
		{ get { return IsLocationCorrect(LatitudeStop, LongitudeStop); } }

		#region ISerialize Members
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(IdEvent);
			bw.Write(IdWorker);
			bw.Write(IdEventDesc);
			bw.Write(RouteStart);
			bw.Write(RouteStop);
			// BinaryWriter throws on a null string, so RouteTarget, RouteFrom and RouteTo must not
			// be null. Their initializers use empty strings.
			bw.Write(RouteTarget);
			bw.Write(RouteFrom);
			bw.Write(RouteTo);
			// Distance is a 4-byte float, while the coordinates and Odometer are 8-byte doubles.
			// Deserialize must read each with the matching width.
			bw.Write(Distance);
			bw.Write(LatitudeStart);
			bw.Write(LongitudeStart);
			bw.Write(LatitudeStop);
			bw.Write(LongitudeStop);
			bw.Write(Odometer);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			IdEvent = br.ReadInt32();
			IdWorker = br.ReadInt32();
			IdEventDesc = br.ReadInt32();
			RouteStart = br.ReadInt32();
			RouteStop = br.ReadInt32();
			RouteTarget = br.ReadString();
			RouteFrom = br.ReadString();
			RouteTo = br.ReadString();
			Distance = br.ReadSingle();
			LatitudeStart = br.ReadDouble();
			LongitudeStart = br.ReadDouble();
			LatitudeStop = br.ReadDouble();
			LongitudeStop = br.ReadDouble();
			Odometer = br.ReadDouble();
		}

		#endregion
	}

	/// <summary>
	/// Konfiguracja raportu flotowego VAT
	/// </summary>
	public class RepVatCfg : ISerialize
	{
		/// <summary>
		/// Czy wysyłać automatycznie zaplanowane raporty
		/// </summary>
		public bool AutoSendMail;
		/// <summary>
		/// Czy wyświetlać nazwę ulicy w adresach, 
		/// w podpowiedziach po najechaniu kursorem na adres 
		/// i w miejscu wyjazdu
		/// </summary>
		public bool StreetName = true;
		/// <summary>
		/// Czy wypełniać puste wartości dla kolumny kierowca wartością z pojazdu
		/// </summary>
		public bool DriverNameFillEmpty = true;
		/// <summary>
		/// Ukrywać przejazdy krótsze niż podana ilość km
		/// </summary>
		public int HideRoutesShorter;
		/// <summary>
		/// Czy pokazywać liczniki na koniec zdarzeń
		/// </summary>
		public bool ShowCounterEndRoute;
		/// <summary>
		/// Czy w kolumnie ze zdarzeniami pokazywać zmianę kierowcy
		/// </summary>
		public bool ShowDriverName = true;
		/// <summary>
		/// Czy pozostawiać kolumny Kierownik i MPK puste
		/// </summary>
		public bool EmptyColSignature;
		/// <summary>
		/// Adres e-mail na który wysyłać raport automatyczny
		/// </summary>
		public string Mail = "";

		/// <summary>
		/// Konstruktor domyślny
		/// </summary>
		public RepVatCfg()
		{ }

		/// <summary>
		/// Utworzenie kopii
		/// </summary>
		/// <returns>Kopia</returns>
		public RepVatCfg Clone()
		{
			return new RepVatCfg()
			{
				AutoSendMail = AutoSendMail,
				StreetName = StreetName,
				DriverNameFillEmpty = DriverNameFillEmpty,
				HideRoutesShorter = HideRoutesShorter,
				ShowCounterEndRoute = ShowCounterEndRoute,
				ShowDriverName = ShowDriverName,
				EmptyColSignature = EmptyColSignature,
				Mail = Mail
			};
		}

		#region ISerialize Members
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			// HideRoutesShorter is a 4-byte Int32 among Boolean bytes. The order must match
			// Deserialize exactly, since no field names are stored.
			bw.Write(AutoSendMail);
			bw.Write(StreetName);
			bw.Write(DriverNameFillEmpty);
			bw.Write(HideRoutesShorter);
			bw.Write(ShowCounterEndRoute);
			bw.Write(ShowDriverName);
			bw.Write(EmptyColSignature);
			// A null Mail throws ArgumentNullException here.
			bw.Write(Mail);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			AutoSendMail = br.ReadBoolean();
			StreetName = br.ReadBoolean();
			DriverNameFillEmpty = br.ReadBoolean();
			HideRoutesShorter = br.ReadInt32();
			ShowCounterEndRoute = br.ReadBoolean();
			ShowDriverName = br.ReadBoolean();
			EmptyColSignature = br.ReadBoolean();
			Mail = br.ReadString();
		}
		#endregion	
	
		#region XML
		/// <summary>
		/// Zwraca wartość w postaci XML
		/// </summary>
		/// <returns>XML</returns>
		public string ToXml()
		{
			FentaTo.XmlHelper hlp = new FentaTo.XmlHelper(new System.Xml.XmlDocument());
			hlp.Node = hlp.CreateNodes("ReportVAT");

			hlp.PutValue("/AutoSendMail", AutoSendMail);
			hlp.PutValue("/StreetName", StreetName);
			hlp.PutValue("/DriverNameFillEmpty", DriverNameFillEmpty);
			// The element is named NoShowShorter, not HideRoutesShorter. FromXml reads the same
			// name, so both must change together.
			hlp.PutValue("/NoShowShorter", HideRoutesShorter);
			hlp.PutValue("/ShowCounterEndRoute", ShowCounterEndRoute);
			hlp.PutValue("/ShowDriverName", ShowDriverName);
			hlp.PutValue("/EmptyColSignature", EmptyColSignature);
			hlp.PutValue("/Mail", Mail);
			return hlp.OwnerDoc.InnerXml;
		}
		/// <summary>
		/// Ustawia wartości z XML
		/// </summary>
		/// <param name="xml">XML</param>
		/// <returns>Czy sukces?</returns>
		public bool FromXml(string xml)
		{
			try
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				// LoadXml throws on malformed XML. The catch then returns false before any field
				// is changed.
				doc.LoadXml(xml);
				FentaTo.XmlHelper hlp = new FentaTo.XmlHelper(doc);

				// The second arguments match the field initializers. If a later read throws, the
				// fields already assigned keep their new values while the method returns false.
				AutoSendMail = hlp.GetBool("ReportVAT/AutoSendMail", false);
				StreetName = hlp.GetBool("ReportVAT/StreetName", true);
				DriverNameFillEmpty = hlp.GetBool("ReportVAT/DriverNameFillEmpty", true);
				HideRoutesShorter = hlp.GetInt("ReportVAT/NoShowShorter", 0);
				ShowCounterEndRoute = hlp.GetBool("ReportVAT/ShowCounterEndRoute", false);
				ShowDriverName = hlp.GetBool("ReportVAT/ShowDriverName", true);
				EmptyColSignature = hlp.GetBool("ReportVAT/EmptyColSignature", false);
				Mail = hlp.GetString("ReportVAT/Mail", "");
			}
			catch
			{ return false; }
			return true;
		}
		#endregion
	}
}
