namespace Cost.Enum
{
    /// <summary>
    /// The three databases the program keeps: users, settings (categories) and templates.
    /// </summary>
    public enum ConnEnum
    {
        userconn,
        cate,
        templ
    }

    /// <summary>
    /// Validator kinds, run in this order by ValidateDo.
    /// </summary>
    public enum ValidateEnum
    {
        VALRQUIRED,
        VALREGEX,
        VALSTRINGLENGTH,
        VALINT,
        VALDOUBLE,
        VALCUSTOMERID
    }
}
