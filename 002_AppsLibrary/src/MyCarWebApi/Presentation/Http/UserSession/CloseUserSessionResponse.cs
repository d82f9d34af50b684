using MyCarWebApi.Presentation.Http.Shared;

namespace MyCarWebApi.Presentation.Http.UserSession
{
    /// <summary>
    /// Svar på anropet att avsluta en session (logga ut) från MyCarWebApi
    /// </summary>
    public class CloseUserSessionResponse : AbstractResponse 
    {
        /// <summary>
        /// Det här objektets hashkod.
        /// </summary>
        /// <remarks>
        /// Vi måste implementera en hashkod pga att vi gör en metod
        /// för likhetsjämförelse: public override bool Equals(..) nedan.
        /// 
        /// Eftersom vi inte har några egenskaper som är utmärkande att ett
        /// CloseUserSessionResponse-objekt skiljer sig från ett annat
        /// CloseUserSessionResponse-objekt är hashkoden kontant 1.
        /// </remarks>
        /// <returns>Objektets hashkod</returns>
        public override int GetHashCode()
        {
            // Every instance equals every other, so all must share one hash code for Equals and
            // GetHashCode to agree. Hashed collections will therefore put them all in one bucket.
            return 1;
        }

        /// <summary>
        /// Indikerar om aktuellt objekt och ett annat objekt är lika.
        /// 
        /// Alla CloseUserSessionResponse-objekt anses vara lika.
        /// 
        /// Den ärvda egendkapen "Success" används ej i likhesjämförelsene då
        /// den inte är beskrivande för själva objektet.
        /// </summary>
        /// <param name="obj">Det objekt som skall jämföras med det här.</param>
        /// <returns>Om objektet är lika true annars false</returns>
        public override bool Equals(object obj)
        {
            // Null and any other type fail the is test and compare unequal. Subclass instances
            // pass it and count as equal.
            if (!(obj is CloseUserSessionResponse))
            {
                return false;
            }

            return true;
        }
    }
}
