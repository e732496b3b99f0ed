/*
 * Runs e_xmlparser against a small XML document that is written to a fresh temporary folder, with
 * Application.dataPath pointed at that folder. xUnit builds a new instance for every test, so each
 * test starts from an untouched file. The constructor also sends Console.Error into m_Log, and
 * tests check the parser's logged messages there. Dispose puts the shared static state back and
 * deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;
using XMLParser;

public class XMLParserTests : IDisposable
{
    /// <summary>
    /// Each node serves one case: 40000 fits in 32 bits but not 16, booleans come in several
    /// spellings, and the repeated n, w and a nodes feed the array readers in document order.
    /// </summary>
    const string Xml = "<c><i>40000</i><f>1.5</f><t>true</t><u>false</u><v>False</v><z>0</z><b>yes</b><s>Ada</s>"
        + "<n>1</n><n>2</n><n>40000</n><w>0.5</w><w>2</w><a>z</a><a>x</a></c>";
    /// <summary>
    /// A random folder name keeps concurrent or repeated runs apart.
    /// </summary>
    readonly string m_Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// The original values are captured so Dispose can restore process-wide state that would
    /// otherwise leak into later tests.
    /// </summary>
    readonly string m_DataPath = Application.dataPath;
    readonly TextWriter m_Error = Console.Error;
    readonly StringWriter m_Log = new StringWriter();

    public XMLParserTests()
    {
        // Invariant culture makes float text read and write the same on every machine; the
        // comma-culture test overrides it on purpose.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(Path.Combine(m_Root, "cfg"));
        File.WriteAllText(FilePath, Xml);
        Application.dataPath = m_Root;
        // From here on, parser errors collect in m_Log instead of reaching the console.
        Console.SetError(m_Log);
    }

    public void Dispose()
    {
        Console.SetError(m_Error);
        Application.dataPath = m_DataPath;
        Directory.Delete(m_Root, true);
    }

    string FilePath => Path.Combine(m_Root, "cfg", "a.xml");

    /// <summary>
    /// Every call builds a new parser that reads from disk, so reloading after a setter shows what
    /// was saved, not what sits in memory.
    /// </summary>
    static e_xmlparser Load(string name = "a")
    {
        var parser = new e_xmlparser();
        parser.load("cfg", name);
        return parser;
    }

    [Fact]
    public void Load_ReadsFromDataPath_WithOrWithoutExtension()
    {
        Assert.Equal("Ada", Load("a").getString("c/s"));
        Assert.Equal("Ada", Load("a.xml").getString("c/s"));
        // An empty log confirms that neither name form raised an error.
        Assert.Equal("", m_Log.ToString());
    }

    [Fact]
    public void Load_MissingFileOrFolder_IsLogged()
    {
        var parser = new e_xmlparser();
        parser.load("cfg", "none");
        Assert.Contains("none.xml\" was not found", m_Log.ToString());
        parser.load("nofolder", "a");
        Assert.Contains("\"nofolder\" is not found", m_Log.ToString());
    }

    [Fact]
    public void LoadRawPath_ReadsPathPlusName_AndSetsSaveThere()
    {
        var parser = new e_xmlparser();
        // The folder is given with a trailing slash and the name with its extension, so the save
        // target becomes the same file Load reads.
        parser.loadRawPath(Path.Combine(m_Root, "cfg") + "/", "a.xml");
        Assert.Equal("Ada", parser.getString("c/s"));
        parser.setBool("c/t", false);
        Assert.False(Load().getBool("c/t"));
    }

    [Fact]
    public void GetInt_Is32BitByDefault_16BitOverflowIsLoggedAsZero()
    {
        var parser = Load();
        Assert.Equal(40000, parser.getInt("c/i"));
        // 40000 is above 32767, so the 16-bit read yields 0 and logs the node.
        Assert.Equal(0, parser.getInt("c/i", e_xmlparser.intType._16bit));
        Assert.Contains("\"c/i\" is too large", m_Log.ToString());
    }

    [Fact]
    public void GetBool_ReadsTrueFalseInAnyCaseAndZero_OtherTextIsLoggedAsFalse()
    {
        var parser = Load();
        Assert.True(parser.getBool("c/t"));
        Assert.False(parser.getBool("c/u"));
        Assert.False(parser.getBool("c/v"));
        Assert.False(parser.getBool("c/z"));
        Assert.DoesNotContain("Bool is an incorrect format", m_Log.ToString());
        Assert.False(parser.getBool("c/b"));
        Assert.Contains("Bool is an incorrect format", m_Log.ToString());
    }

    [Fact]
    public void GetString_MissingNodeIsLoggedAsEmpty()
    {
        Assert.Equal("", Load().getString("c/missing"));
        Assert.Contains("\"c/missing\" is not found!", m_Log.ToString());
    }

    [Fact]
    public void GetIntArray_Is16BitByDefault_OneBadNodeGivesNull()
    {
        var parser = Load();
        Assert.Equal(new[] { 1, 2, 40000 }, parser.getIntArray("c/n", e_xmlparser.intType._32bit));
        // The default width here is 16 bits, so one oversized value nulls the whole array instead
        // of dropping that element.
        Assert.Null(parser.getIntArray("c/n"));
        Assert.Contains("\"c/n\" is too large", m_Log.ToString());
    }

    [Fact]
    public void GetFloatAndFloatArray_ReadDotDecimals_InACommaCulture()
    {
        // With "," as the decimal separator and "." as the group separator, the expected 1.5 and
        // 0.5 only come out if the parser ignores the current culture for dot decimals.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        var parser = Load();
        Assert.Equal(1.5f, parser.getFloat("c/f"));
        Assert.Equal(new[] { 0.5f, 2f }, parser.getFloatArray("c/w"));
    }

    [Fact]
    public void GetStringArray_KeepsDocumentOrder_NoMatchIsEmpty()
    {
        var parser = Load();
        Assert.Equal(new[] { "z", "x" }, parser.getStringArray("c/a"));
        Assert.Empty(parser.getStringArray("c/missing"));
    }

    [Fact]
    public void Setters_SaveToFile()
    {
        var parser = Load();
        parser.setInt("c/i", 7);
        parser.setFloat("c/f", 2.5f);
        parser.setString("c/s", "Bo");
        parser.setBool("c/t", false);
        var reloaded = Load();
        Assert.Equal(7, reloaded.getInt("c/i"));
        Assert.Equal(2.5f, reloaded.getFloat("c/f"));
        Assert.Equal("Bo", reloaded.getString("c/s"));
        Assert.False(reloaded.getBool("c/t"));
    }

    [Fact]
    public void Set_OnMissingPath_IsLogged_FileUnchanged()
    {
        var parser = Load();
        parser.setInt("c/missing", 1);
        Assert.Contains("\"c/missing\" is not found therefore cannot be set!", m_Log.ToString());
        parser.setBool("c/gone", true);
        Assert.Contains("\"c/gone\" is not found!", m_Log.ToString());
        // The file must still match Xml byte for byte, so neither failed setter rewrote it.
        Assert.Equal(Xml, File.ReadAllText(FilePath));
    }
}
