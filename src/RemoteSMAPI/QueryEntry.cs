/*
 * Tokens for building a job query: four comparisons, brackets for grouping, And, Or and Not, and
 * two sort directions, numbered 0 to 11.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies the order by and filter logic for the query.</para>
    /// </summary>
    [Guid("B55AA1D7-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum QueryEntry
    {
        /// <summary>
        /// OperatorNofilter is 0, so an unset entry means no filter. Renaming a member breaks WCF
        /// clients, and renumbering one breaks COM clients.
        /// </summary>
        [EnumMember()]
        OperatorNofilter = 0,

        [EnumMember()]
        OperatorEqual = 1,

        [EnumMember()]
        OperatorUnequal = 2,

        [EnumMember()]
        OperatorLess = 3,

        [EnumMember()]
        OperatorGreater = 4,

        [EnumMember()]
        OperatorOpenBracket = 5,

        [EnumMember()]
        OperatorCloseBracket = 6,

        [EnumMember()]
        OperatorAnd = 7,

        [EnumMember()]
        OperatorOr = 8,

        [EnumMember()]
        OperatorNot = 9,

        [EnumMember()]
        OrderbyAscending = 10,

        [EnumMember()]
        OrderbyDescending = 11,
    }
}
