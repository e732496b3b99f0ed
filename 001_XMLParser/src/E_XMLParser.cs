using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;
using System.Globalization;

namespace XMLParser
{
    /// <summary>
    /// Wraps one XmlDocument that the load methods fill and the get and set methods then query by
    /// XPath. Every read logs failures through Debug.LogError and returns a fallback value instead
    /// of throwing. Every set writes the whole document back to the file it was loaded from.
    /// </summary>
    public class e_xmlparser
    {
        /// <summary>
        /// Shared by all methods. Until a load succeeds it stays empty, so every SelectSingleNode
        /// on it yields null and each getter logs "not found". The null resolver stops the parser
        /// from fetching external resources, such as DTDs, that the file refers to.
        /// </summary>
        XmlDocument xml = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// Full file path, set by the load methods before Load runs. The set methods save to it, so
        /// it must name the file that was loaded.
        /// </summary>
        private string xmlpath;
        /// <summary>
        /// File name only, used as the prefix of the getters' and setters' error messages.
        /// </summary>
        private string xmlname;

        /// <summary>
        /// Chooses the width the integer readers convert to. The result is still returned as int;
        /// the width only changes which values overflow.
        /// </summary>
        public enum intType
        {
            _16bit,
            _32bit
        }

        /// <summary>
        /// Loads an XML file from Assets folder.
        /// </summary>
        public void load(string folder, string name)
        {
            try
            {
                // Contains matches ".xml" anywhere in the name, so "levels.xml" is used as given
                // and "levels" gets the extension appended.
                if (name.Contains(".xml"))
                {
                    // Example: folder "Data" and name "levels.xml" give Application.dataPath +
                    // "/Data/levels.xml". The folder is relative to the Assets folder and should
                    // carry no leading or trailing slash, or the separators double.
                    xmlpath = Application.dataPath + "/" + folder + "/" + name;
                    xmlname = name;
                    xml.Load(Application.dataPath + "/" + folder + "/" + name);
                }
                else
                    if (!name.Contains(".xml"))
                    {
                        // The repeated test is always true here, so exactly one of the two
                        // branches runs for any non-null name.
                        xmlpath = Application.dataPath + "/" + folder + "/" + name + ".xml";
                        xmlname = name + ".xml";
                        xml.Load(Application.dataPath + "/" + folder + "/" + name + ".xml");
                    }
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only missing files and folders are caught here. A malformed file throws
                // XmlException, which reaches the caller.
                Debug.LogError("The requested file on path : \"" + xmlpath + "\" was not found");
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                Debug.LogError("The requested folder : \"" + folder + "\" is not found");
            }
        }

        /// <summary>
        /// Loads XML file from your own path and name.
        /// </summary>
        public void loadRawPath(string path, string name)
        {
            // Only FileNotFoundException is handled here. A missing directory throws
            // DirectoryNotFoundException to the caller.
            try
            {
                // Path and name are joined with no separator, so path must end in one: "C:/cfg/" +
                // "a.xml" works, while "C:/cfg" would give "C:/cfga.xml".
                xmlpath = path + name;
                xmlname = name;
                xml.Load(path + name);
            }
            catch (System.IO.FileNotFoundException)
            {
                Debug.LogError("The requested file on path : \"" + xmlpath + "\" was not found");
            }
        }

        /// <summary>
        /// Get value from XML as an int. intType can change the data format to 16 or 32 bit.
        /// </summary>
        public int getInt(string path, intType intType = intType._32bit)
        {
            try
            {
                // getInt defaults to 32 bit while getIntArray defaults to 16 bit, so the same node
                // can read fine with one and overflow with the other.
                if (intType == intType._16bit)
                {
                    // SelectSingleNode returns the first matching node in document order, or null,
                    // which makes InnerText throw NullReferenceException. Convert.ToInt16 accepts
                    // -32768 to 32767 and uses the current culture, so "40000" throws
                    // OverflowException and "1.5" throws FormatException.
                    return (Convert.ToInt16(xml.SelectSingleNode(path).InnerText));
                }
                else
                    if (intType == intType._32bit)
                    {
                        return Convert.ToInt32(xml.SelectSingleNode(path).InnerText);
                    }
                    else
                        return 0;
            }
            catch (Exception e)
            {
                // Exceptions of any other type are swallowed without a log entry and still return
                // 0.
                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                else
                    if (e is System.FormatException)
                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                    else
                        if (e is System.OverflowException)
                            Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                // A failed read and a stored 0 give the same result, so only the log tells them
                // apart.
                return 0;
            }
        }

        /// <summary>
        /// Get value from XML as a float.
        /// </summary>
        public float getFloat(string path)
        {
            try
            {
                // Read with the invariant culture, so "1.5" means the same on every system.
                return (Convert.ToSingle(xml.SelectSingleNode(path).InnerText, CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                else
                    if (e is System.FormatException)
                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                    else
                        if (e is System.OverflowException)
                            Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                return 0;
            }
        }

        /// <summary>
        /// Get value from XML as a bool.
        /// </summary>
        public bool getBool(string path)
        {
            try
            {
                // InnerText joins all descendant text, whitespace included, so "<on> true </on>"
                // yields " true " and fails both tests below.
                var result = xml.SelectSingleNode(path).InnerText;
                // Only the word comparison ignores case; "1" and "0" must match exactly.
                if (result.ToLowerInvariant() == "true" || result == "1")
                    return true;
                else
                    if (result.ToLowerInvariant() == "false" || result == "0")
                        return false;
                    else
                    {
                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Bool is an incorrect format.");
                        // A value other than true, false, 1 or 0 (in any case) is logged and read
                        // as false, so a bad value never turns a setting on.
                        return false;
                    }
            }
            catch (Exception e)
            {
                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                else
                    if (e is System.FormatException)
                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                    else
                        if (e is System.OverflowException)
                            Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                // A missing node or a bad XPath also yields false, the same as the format-error
                // case above.
                return false;
            }
        }

        /// <summary>
        /// Get value from XML as a string.
        /// </summary>
        public string getString(string path)
        {
            try
            {
                return xml.SelectSingleNode(path).InnerText;
            }
            catch (Exception e)
            {
                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                else
                    if (e is System.OverflowException)
                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                // A missing node or a bad XPath returns the empty string, the same as the text of
                // an empty element, so only the log tells them apart.
                return "";
            }
        }

        /// <summary>
        /// Reads all nodes matching the XPath as an int array. intType can change the data format to 16 or 32 bit.
        /// </summary>
        public int[] getIntArray(string path, intType intType = intType._16bit)
        {
            try
            {
                // Values are collected first so that a failure part way through can return null
                // without handing back a partial array.
                var ints = new List<int>();

                // SelectNodes returns every match in document order. With no match the loop does
                // not run and the method returns an empty array, not null. An invalid XPath throws
                // XPathException, which the outer handler does not catch, so it reaches the
                // caller.
                XmlNodeList nodeList = xml.SelectNodes(path);
                foreach (XmlNode node in nodeList)
                {
                    if (intType == intType._16bit)
                    {
                        try
                        {
                            ints.Add(Convert.ToInt16(node.InnerText));
                        }
                        catch (Exception e)
                        {
                            if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                            else
                                if (e is System.FormatException)
                                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                                else
                                    if (e is System.OverflowException)
                                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                            // One unconvertible node discards the values already read: for nodes
                            // "1", "x", "3" the result is null, not {1, 3}.
                            return null;
                        }
                    }
                    else
                        if (intType == intType._32bit)
                        {
                            try
                            {
                                ints.Add(Convert.ToInt32(node.InnerText));
                            }
                            catch (Exception e)
                            {
                                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                                else
                                    if (e is System.FormatException)
                                        Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                                    else
                                        if (e is System.OverflowException)
                                            Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                                return null;
                            }
                        }
                }
                return ints.ToArray();
            }
            catch (System.NullReferenceException)
            {
                // Null is returned here too, so callers must check for null before using the
                // array.
                return null;
            }
        }

        /// <summary>
        /// Reads all nodes matching the XPath as a float array.
        /// </summary>
        public float[] getFloatArray(string path)
        {
            try
            {
                var floats = new List<float>();

                // The same rules as the int reader apply: matches come in document order, no match
                // gives an empty array, and an invalid XPath is thrown to the caller. Each value
                // is parsed with the invariant culture, so "2.5" reads as 2.5 on every system.
                XmlNodeList nodeList = xml.SelectNodes(path);
                foreach (XmlNode node in nodeList)
                {
                    try
                    {
                        floats.Add(Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture));
                    }
                    catch (Exception e)
                    {
                        if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                            Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                        else
                            if (e is System.FormatException)
                                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not in correct format! Float is an incorrect format.");
                            else
                                if (e is System.OverflowException)
                                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is too large. Lower the value!");

                        // One bad value makes the whole result null; nodes "1.0" and "abc" give
                        // null rather than {1.0}.
                        return null;
                    }
                }
                return floats.ToArray();
            }
            catch (System.NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads all nodes matching the XPath as a string array.
        /// </summary>
        public string[] getStringArray(string path)
        {
            try
            {
                var strings = new List<string>();

                // No conversion takes place, so this reader fails only on the query itself. Text
                // is taken as is, whitespace included.
                XmlNodeList nodeList = xml.SelectNodes(path);
                foreach (XmlNode node in nodeList)
                {
                    strings.Add(node.InnerText);
                }

                return strings.ToArray();
            }
            catch (Exception e)
            {
                if (e is System.NullReferenceException || e is System.Xml.XPath.XPathException)
                    Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
                // Unlike the numeric array readers, an invalid XPath is caught here, logged as not
                // found, and returned as null.
                return null;
            }
        }

        /// <summary>
        /// Sets the value int to the xml document.
        /// </summary>
        public void setInt(string path, int value)
        {
            try
            {
                // Setting InnerText replaces all children of the node with one text node, so
                // pointing path at an element with child elements removes them. int.ToString uses
                // the current culture.
                xml.SelectSingleNode(path).InnerText = value.ToString();
                // Every set call writes the full document to xmlpath at once, so n set calls mean
                // n file writes. The change in memory stays even if the save throws.
                xml.Save(xmlpath);
            }
            catch (Exception)
            {
                // Any failure, whether a missing node or a save error, is reported with this same
                // message.
                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found therefore cannot be set!");
            }
        }

        /// <summary>
        /// Sets the value float to the xml document.
        /// </summary>
        public void setFloat(string path, float value)
        {
            try
            {
                // Written with the invariant culture, as getFloat reads it.
                xml.SelectSingleNode(path).InnerText = value.ToString(CultureInfo.InvariantCulture);
                xml.Save(xmlpath);
            }
            catch (Exception)
            {
                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found therefore cannot be set!");
            }
        }

        /// <summary>
        /// Set the value string to the xml document.
        /// </summary>
        public void setString(string path, string value)
        {
            try
            {
                // The text is stored as given; XmlDocument escapes characters such as < and & when
                // it saves.
                xml.SelectSingleNode(path).InnerText = value;
                xml.Save(xmlpath);
            }
            catch (Exception)
            {
                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found therefore cannot be set!");
            }
        }

        /// <summary>
        /// Set a boolean value to the XML document.
        /// </summary>
        public void setBool(string path, bool value)
        {
            try
            {
                // Writes "true" or "false", which getBool reads back. The second test is always
                // true when the first is false.
                if (value == true)
                {
                    xml.SelectSingleNode(path).InnerText = "true";
                    xml.Save(xmlpath);
                }
                else
                    if (value == false)
                    {
                        xml.SelectSingleNode(path).InnerText = "false";
                        xml.Save(xmlpath);
                    }
            }
            catch (System.NullReferenceException)
            {
                // Only NullReferenceException is caught, so a missing node is logged while a save
                // failure, such as an unwritable file, propagates to the caller.
                Debug.LogError(xmlname + " | The value from xml path : \"" + path + "\" is not found!");
            }
        }
    }
}
