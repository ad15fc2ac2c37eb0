/*
 * Parses a request XML document into header settings, an optional decoded code string and a list
 * of typed data rows. The XmlDocument constructor reads the attributes of the first RequestHeader,
 * decodes an optional base64 RequestCode, then walks each RequestData element and turns every
 * child node into a RequestColumn whose value is checked against its declared type and stored as a
 * string. Failures inside the two try blocks do not throw out of the constructor: they set the out
 * code and the error field and return early, keeping whatever was filled in up to that point.
 * Callers treat an out code of 0 as success and otherwise read error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace SolvoTro.InventoryCostingPerSiteVC
{
    /// <summary>
    /// This class stores Request parameters of the Request XML
    /// </summary>
    class Request
    {
        #region "Declaration"
        
        /// <summary>
        /// The name
        /// </summary>
        public string name = String.Empty; 
        /// <summary>
        /// The ID
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// The product ID
        /// </summary>
        public int productID = 0;
        /// <summary>
        /// The description
        /// </summary>
        public string description = String.Empty; 
        /// <summary>
        /// The trigger interval
        /// </summary>
        public string triggerInterval = "";
        /// <summary>
        /// The trigger interval month day
        /// </summary>
        public int triggerIntervalMonthDay = 0;
        /// <summary>
        /// The trigger point
        /// </summary>
        public string triggerPoint = "";
        /// <summary>
        /// Name of the entity, only applicable for TriggerPoint=Entity.
        /// </summary>
        public string entityName = String.Empty;
        /// <summary>
        /// The entity reference. Only applicable if and when TriggerPoint=Entity and TriggerEntity is used.
        /// </summary>
        public string entityRef = String.Empty;
        /// <summary>
        /// The code
        /// </summary>
        public string code = String.Empty;   
        /// <summary>
        /// The return request
        /// </summary>
        public bool returnRequest = false;
        /// <summary>
        /// if set to <c>true</c> [single data row].
        /// </summary>
        public bool singleDataRow = true;
        /// <summary>
        /// The data rows
        /// </summary>
        public List<RequestData> dataRows = new List<RequestData>();
        /// <summary>
        /// The error
        /// </summary>
        public string error = String.Empty;

        /// <summary>
        /// Error Codes
        /// </summary>
        private enum errorCode
        {
            /// <summary>
            /// Codes are grouped by stage: 51x for header problems and 52x for data rows, while
            /// success is reported as 0, which is not a member.
            /// </summary>
            unknown = 500,

            requestheader_parametererror = 510,
            requestheader_exception = 511,

            requestdata_missingdata = 520,
            requestdata_parametererror = 521,
            requestdata_unknownparameter_type = 522,
            requestdata_exception = 523
        }
        #endregion

        #region "Functions"
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Request"/> class.
        /// </summary>
        public Request()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Request"/> class.
        /// </summary>
        /// <param name="xDoc">The x document.</param>
        /// <param name="eCode">The e code.</param>
        public Request(XmlDocument xDoc, out int eCode)
        {
            // Starts at 0 so that reaching the end with no failure reports success; every failure
            // path overwrites it before leaving.
            eCode = 0;
            // The descendant paths match a RequestHeader at any depth under any Request, and
            // SelectSingleNode returns the first in document order; if none exists the first
            // attribute read below throws and is reported as code 511.
            XmlNode xnRequestHeader = xDoc.SelectSingleNode("//Request//RequestHeader");
            try
            {
                // Optional string attributes fall back to an empty string when absent instead of
                // failing.
                this.name = xnRequestHeader.Attributes["name"] == null ? String.Empty : xnRequestHeader.Attributes["name"].Value;

                // A missing id attribute becomes an empty string, which int.TryParse rejects, so
                // id is effectively mandatory; for example id="12" sets ID to 12, while id="12a"
                // fails with code 510.
                String idValue = xnRequestHeader.Attributes["id"] == null ? String.Empty : xnRequestHeader.Attributes["id"].Value;
                if (!int.TryParse(idValue, out this.ID))
                {
                    eCode = (int)errorCode.requestheader_parametererror;
                    this.error = "Cannot convert to integer for id: " + idValue;
                    // Returning here leaves every later field at its default and dataRows empty.
                    return;
                }

                String productIDValue = xnRequestHeader.Attributes["productid"] == null ? String.Empty : xnRequestHeader.Attributes["productid"].Value;
                // productid follows the same rule as id: absent or non-integer fails with code
                // 510.
                if (!int.TryParse(productIDValue, out this.productID))
                {
                    eCode = (int)errorCode.requestheader_parametererror;
                    this.error = "Cannot convert to integer for productid: " + productIDValue;
                    return;
                }                
                
                this.description = xnRequestHeader.Attributes["description"] == null ? String.Empty : xnRequestHeader.Attributes["description"].Value;
                this.triggerInterval = xnRequestHeader.Attributes["triggerinterval"] == null ? String.Empty : xnRequestHeader.Attributes["triggerinterval"].Value;

                String uniqueRow = xnRequestHeader.Attributes["uniquerow"] == null ? String.Empty : xnRequestHeader.Attributes["uniquerow"].Value;
                // uniquerow is mandatory as well, despite singleDataRow defaulting to true;
                // Boolean.TryParse accepts true or false in any letter case and rejects values
                // such as 1 or yes.
                if (!Boolean.TryParse(uniqueRow, out this.singleDataRow))
                {
                    eCode = (int)errorCode.requestheader_parametererror;
                    this.error = "Cannot convert to boolean for uniquerow: " + uniqueRow;
                    return;
                }
                
                String triggerIntervalmonthday = xnRequestHeader.Attributes["triggerintervalmonthday"] == null ? String.Empty : xnRequestHeader.Attributes["triggerintervalmonthday"].Value;
                // Only the integer form is checked here, with no range check, so values such as 0
                // or 45 are accepted.
                if (!int.TryParse(triggerIntervalmonthday, out this.triggerIntervalMonthDay))
                {
                    eCode = (int)errorCode.requestheader_parametererror;
                    this.error = "Cannot convert to integer for triggerintervalmonthday: " + triggerIntervalmonthday;
                    return;
                }
                
                this.triggerPoint = xnRequestHeader.Attributes["triggerpoint"] == null ? String.Empty : xnRequestHeader.Attributes["triggerpoint"].Value;
                this.entityName = xnRequestHeader.Attributes["entityname"] == null ? String.Empty : xnRequestHeader.Attributes["entityname"].Value;
                // The entity reference is read from the entityaccountref attribute.
                this.entityRef = xnRequestHeader.Attributes["entityaccountref"] == null ? String.Empty : xnRequestHeader.Attributes["entityaccountref"].Value;

                // RequestCode is optional; without it code stays empty and parsing continues.
                XmlNode xnCode = xDoc.SelectSingleNode("//Request//RequestCode");
                if (xnCode != null)
                {
                    String cData = xnCode.InnerText;

                    // Text that is not valid base64 makes Convert.FromBase64String throw a
                    // FormatException, which ends in code 511.
                    Byte[] cDataBytes = String.IsNullOrEmpty(cData) ? new Byte[0] : Convert.FromBase64String(cData);
                    if (cDataBytes.Count() > 0)
                    {
                        // The bytes are read as UTF-16 little-endian; for example the text
                        // QQBCAA== decodes to bytes 41 00 42 00, which gives the string AB.
                        this.code = Encoding.Unicode.GetString(cDataBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown in the header stage, including a missing RequestHeader
                // or a bad base64 RequestCode.
                eCode = (int)errorCode.requestheader_exception;
                this.error = "Unknown RequestHeader Exception occurred: " + ex.Message;
                return;
            }

            // The data stage runs only after the header parsed without error; when no RequestData
            // nodes match, the loop does nothing and dataRows stays empty, which still counts as
            // success.
            XmlNodeList requestData = xDoc.SelectNodes("//Request//RequestDatas//RequestData");
            try
            {
                foreach (XmlNode dataNode in requestData)
                {
                    XmlNodeList data = dataNode.ChildNodes;
                    // A RequestData element with no child nodes at all stops the whole parse with
                    // code 520, so one empty row rejects the request.
                    if (data.Count <= 0)
                    {
                        eCode = (int)errorCode.requestdata_missingdata;
                        this.error = "RequestData not found.";
                        return;
                    }
                    // One RequestData is built per RequestData element and collects one column per
                    // child node.
                    RequestData rd = new RequestData();
                    foreach (XmlNode columnNode in data)
                    {
                        // Each child is treated as an element; a text or comment child has null
                        // Attributes, so the lookups below would throw and end in code 523.
                        Boolean pk = false;
                        Boolean required = false;
                        // primarykey and required are optional, and a value that does not parse
                        // leaves the flag false without reporting an error, unlike typed values
                        // below.
                        XmlNode attribute = columnNode.Attributes.GetNamedItem("primarykey");
                        if (attribute != null)
                            Boolean.TryParse(attribute.Value, out pk);

                        attribute = columnNode.Attributes.GetNamedItem("required");
                        if (attribute != null)
                            Boolean.TryParse(attribute.Value, out required);

                        if (columnNode.Attributes["type"] != null)
                        {
                            // The type name is matched after lowering it with appCulture, so
                            // "Integer" and "INTEGER" select the same case; a column without a
                            // name attribute throws when the name is read and ends in code 523.
                            switch (columnNode.Attributes["type"].Value.ToLower(ZalvoVik.ZalvoVikoducts.appCulture))
                            {
                                // String values are kept exactly as InnerText, including any
                                // surrounding whitespace.
                                case "string":
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        type = "string",
                                        value = columnNode.InnerText,
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                case "integer":
                                    int i = 0;
                                    // The parsed integer is written back with appCulture, so the
                                    // stored text is normalized; for example 007 is stored as 7.
                                    if (!int.TryParse(columnNode.InnerText, out i))
                                    {
                                        eCode = (int)errorCode.requestdata_parametererror;
                                        this.error = "Cannot convert to integer for " + columnNode.Attributes["name"].Value + ": " + columnNode.InnerText;
                                        return;
                                    }
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        type = "integer",
                                        value = i.ToString(ZalvoVik.ZalvoVikoducts.appCulture),
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                case "boolean":
                                    Boolean b = false;
                                    // Booleans are stored in normalized form, so TRUE or true is
                                    // stored as True.
                                    if (!Boolean.TryParse(columnNode.InnerText, out b))
                                    {
                                        eCode = (int)errorCode.requestdata_parametererror;
                                        this.error = "Cannot convert to boolean for " + columnNode.Attributes["name"].Value + ": " + columnNode.InnerText;
                                        return;
                                    }
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        value = b.ToString(ZalvoVik.ZalvoVikoducts.appCulture),
                                        type = "boolean",
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                case "short":
                                    Int16 sh = 0;
                                    // Short values must lie in the range -32768 to 32767; for
                                    // example 40000 fails with code 521.
                                    if (!Int16.TryParse(columnNode.InnerText, out sh))
                                    {
                                        eCode = (int)errorCode.requestdata_parametererror;
                                        this.error = "Cannot convert to short for " + columnNode.Attributes["name"].Value + ": " + columnNode.InnerText;
                                        return;
                                    }
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        value = sh.ToString(ZalvoVik.ZalvoVikoducts.appCulture),
                                        type = "short",
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                case "float":
                                    float f = 0;
                                    // Both parsing and re-formatting use appCulture, so the
                                    // decimal and group separators expected in the XML, and those
                                    // in the stored value, follow that culture; group separators
                                    // are accepted on input.
                                    if (!float.TryParse(columnNode.InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, ZalvoVik.ZalvoVikoducts.appCulture, out f))
                                    {
                                        eCode = (int)errorCode.requestdata_parametererror;
                                        this.error = "Cannot convert to float for " + columnNode.Attributes["name"].Value + ": " + columnNode.InnerText;
                                        return;
                                    }
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        value = f.ToString(ZalvoVik.ZalvoVikoducts.appCulture),
                                        type = "float",
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                case "datetime":
                                    // The starting value is replaced by TryParse in both outcomes,
                                    // and on failure the method returns before it is used.
                                    DateTime dateValue = new DateTime(1900, 1, 1, 0, 0, 0);
                                    if (!DateTime.TryParse(columnNode.InnerText, ZalvoVik.ZalvoVikoducts.appCulture, System.Globalization.DateTimeStyles.None, out dateValue))
                                    {
                                        eCode = (int)errorCode.requestdata_parametererror;
                                        this.error = "Cannot convert to datetime for " + columnNode.Attributes["name"].Value + ": " + columnNode.InnerText;
                                        return;
                                    }
                                    rd.column.Add(new RequestColumn()
                                    {
                                        name = columnNode.Attributes["name"].Value,
                                        value = dateValue.ToString("s",ZalvoVik.ZalvoVikoducts.appCulture),
                                        type = "datetime",
                                        primaryKey = pk,
                                        required = required
                                    });
                                    break;

                                // A type outside the six names above stops the entire parse with
                                // code 522; rows already added stay in dataRows.
                                default:
                                    eCode = (int)errorCode.requestdata_unknownparameter_type;
                                    this.error = "Unknown Type: " + columnNode.Attributes["type"].Value;
                                    return;
                            }
                        }
                        else
                        {
                            // A column with no type attribute also fails with code 522, with a
                            // different message.
                            eCode = (int)errorCode.requestdata_unknownparameter_type;
                            this.error = "Null Type found.";
                            return;
                        }
                    }
                    // A row is added only after all of its columns parsed, so a row that fails
                    // partway is never added.
                    this.dataRows.Add(rd);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the data stage is reported as code 523, and rows completed
                // before it remain in dataRows.
                eCode = (int)errorCode.requestdata_exception;
                this.error = "Unknown RequestData Exception occurred: " + ex.Message;
            }
        }
        #endregion
    }

    /// <summary>
    /// This class stores single data of the Request XML
    /// </summary>
    class RequestData
    {
        /// <summary>
        /// The column
        /// </summary>
        public List<RequestColumn> column = new List<RequestColumn>();
    }

    /// <summary>
    /// Request Column
    /// </summary>
    class RequestColumn
    {
        /// <summary>
        /// The name
        /// </summary>
        public String name = String.Empty;
        /// <summary>
        /// The type
        /// </summary>
        public String type = String.Empty;
        /// <summary>
        /// The value
        /// </summary>
        public String value = String.Empty;
        /// <summary>
        /// if set to <c>true</c> [primary key].
        /// </summary>
        public Boolean primaryKey = false;
        /// <summary>
        /// if set to <c>true</c> [required].
        /// </summary>
        public Boolean required = false;
    }

    /// <summary>
    /// This class stores the basic structure of a single Request Parameter
    /// </summary>
    class RequestBase
    {
        /// <summary>
        /// The name
        /// </summary>
        public String name = String.Empty;
        /// <summary>
        /// if set to <c>true</c> [primary key].
        /// </summary>
        public Boolean primaryKey = false;
        /// <summary>
        /// if set to <c>true</c> [required].
        /// </summary>
        public Boolean required = false;        
    }
}
