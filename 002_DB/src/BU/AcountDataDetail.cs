/*
 * Defines the XML-serializable shape of an account consumption query response. The root "i"
 * element holds a "re" result element, whose status and message are attributes, and a "list"
 * element of "item" entries. Each entry carries its date, cost, account and search engine id as
 * attributes.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace DB.BU
{
	/// <summary>
	/// 查询账号消费记录
	/// </summary>
    [Serializable]
    [XmlRoot("i")]
    public class AcountDataDetail
    {
        [XmlElement("re")]
        public AcountDetResult result = new AcountDetResult();

        /// <summary>
        /// These two attributes nest the entries as list/item elements rather than using the field
        /// and type names.
        /// </summary>
        [XmlArrayItem("item", typeof(ConsumptionDetail))]
        [XmlArray("list")]
        public List<ConsumptionDetail> ConsumptionList = new List<ConsumptionDetail>();
    }
    
    [Serializable]
    [XmlRoot("re")]
    public class AcountDetResult
    {
        [XmlAttribute("s")]
        public string resultValue = string.Empty; //结果

        [XmlAttribute("msg")]
        public string resultMsg = string.Empty; //备注
    }

    [Serializable]
    [XmlRoot("item")]
    public class ConsumptionDetail
    {
        /// <summary>
        /// All values stay raw strings, so deserializing does no date or number parsing or
        /// validation.
        /// </summary>
        [XmlAttribute("dt")]
        public string dt = string.Empty; //日期

        [XmlAttribute("cost")]
        public string cost = string.Empty; //金额 

        [XmlAttribute("account")]
        public string account = string.Empty; //账号;

        [XmlAttribute("searchengineid")]
        public string searchengineid = string.Empty;
    }
}
