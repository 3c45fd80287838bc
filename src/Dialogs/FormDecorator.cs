using QuadeLin.Ortak;

namespace Dialogs
{
    /// <summary>
    /// Formların ortak süslemesi: açılan her form etkin dile çevrilir (<see cref="OrtakDilUygulayici"/>).
    /// </summary>
    internal static class FormDecorator
    {
        /// <summary>Küresel başlatma: bundan sonra açılan her form bir kez etkin dile çevrilir.</summary>
        public static void um() => OrtakDilUygulayici.KuresalBaslat();

        /// <summary>Formun görünen metinlerini etkin dile çevirir.</summary>
        public static void um(Form form) => Uygula(form);

        /// <summary>Formun görünen metinlerini etkin dile çevirir.</summary>
        public static void Uygula(Form form) => OrtakDilUygulayici.Uygula(form);
    }
}
