/*
 * Wire enum of template file formats; the four lowercase members take values 0 to 3, and the later
 * names are aliases of them.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum FileTemplateTypeDataContract
    {
        [EnumMember]
        xml,

        [EnumMember]
        cvs,

        [EnumMember]
        xlsx,

        [EnumMember]
        xlsm,

        /// <summary>
        /// Each alias reuses a value above: Xml 0, Csv equals cvs 1, XlsxExcel 2 and XlsmExcel 3.
        /// </summary>
        [EnumMember]
        Xml = xml,

        [EnumMember]
        Csv = cvs,

        [EnumMember]
        XlsxExcel = xlsx,

        [EnumMember]
        XlsmExcel = xlsm,
    }
}
