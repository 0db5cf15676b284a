namespace Welravia
{
    /// <summary>
    /// Declares eleven level names, numbered 0 to 10 in declaration order, from UttersonsMansion to
    /// CavendishSquare.
    /// </summary>
    public enum LevelName
    {
        UttersonsMansion,
        Pub,
        HydesHouse,
        JekyllsLab,
        JekyllsMansion,
        BoltonStreet,
        LanyonsFuneral,
        LanyonsMansion,
        ByStreetInABusyQuarterNight,
        ByStreetInABusyQuarterDay,
        CavendishSquare,
    }
}
