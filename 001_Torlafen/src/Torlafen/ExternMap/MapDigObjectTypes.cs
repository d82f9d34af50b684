namespace Torlafen.ExternMap
{
    /// <summary>
    /// Members after Line are numbered implicitly: Circle 2, Elipse 3, Polyline 4, Arc 5, Text 6.
    /// Inserting a member shifts every member after it.
    /// </summary>
    public enum MapDigObjectTypes
    {
        Unknown = 0, //объект неизвестного типа
        Line = 1, //объект типа "Прямая"
        Circle, //объект типа "Окружность" (только для системных объектов)
        Elipse, //объект типа "Эллипс" (только для системных объектов)
        Polyline, //объект типа "Ломанная"
        Arc, //объект типа "Дуга окружности" (только для системных объектов)
        Text //объект типа "Текстовая метка"
    } // enum
}
