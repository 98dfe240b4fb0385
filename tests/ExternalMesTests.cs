/*
 * Both tests drive the static _JDExternalMesMgr_S through its two parsers: a semicolon-separated
 * key:value string, whose accepted input sets the values and raises OnExternalCall once, and a
 * JSON form whose keys name the fields. Values are static and persist between calls.
 */
using JDSystem.ExternalMes;
using Xunit;

// The outer shell hands the program its user and lab through _JDExternalMesMgr_S.
public class ExternalMesTests
{
    [Fact]
    public void KeyValueStringSetsValuesAndRaisesTheEvent()
    {
        int calls = 0;
        _JDExternalMesMgr_S.GetExternalMes handler = () => calls++;
        _JDExternalMesMgr_S.OnExternalCall += handler;
        // The handler is removed in finally so that a failing assert leaves no subscriber on the
        // static event for later tests.
        try
        {
            // The short keys map to other names: mode to RuntimeMode, unit to UserUnitName,
            // syNumber to SyNumber. A trailing semicolon is accepted.
            _JDExternalMesMgr_S.ParseExternalMes("mode:1;unit:School;user:Li;type:2;pwd:secret;syName:Lab;syNumber:7;");
            Assert.Equal(1, calls);
            Assert.Equal("1", _JDExternalMesMgr_S.RuntimeMode);
            Assert.Equal("School", _JDExternalMesMgr_S.UserUnitName);
            Assert.Equal("Li", _JDExternalMesMgr_S.UserName);
            Assert.Equal("secret", _JDExternalMesMgr_S.UserPassword);
            Assert.Equal("7", _JDExternalMesMgr_S.SyNumber);

            // A value holding ':' and an unknown key are both refused: the old values stay, no event.
            _JDExternalMesMgr_S.ParseExternalMes("user:Wang;pwd:a:b");
            _JDExternalMesMgr_S.ParseExternalMes("user:Wang;colour:red");
            Assert.Equal(1, calls);
            Assert.Equal("Li", _JDExternalMesMgr_S.UserName);
        }
        finally { _JDExternalMesMgr_S.OnExternalCall -= handler; }
    }

    [Fact]
    public void JsonFormFillsFieldsByTheirNames()
    {
        // The JSON keys are the long names such as runtimeMode and userName, not the short keys of
        // the string form.
        _JDExternalMesMgr_S.ParseExternalMes_Json("{\"syName\":\"Acids\",\"runtimeMode\":\"3\",\"userName\":\"Zhao\"}");
        Assert.Equal("Acids", _JDExternalMesMgr_S.SyName);
        Assert.Equal("3", _JDExternalMesMgr_S.RuntimeMode);
        Assert.Equal("Zhao", _JDExternalMesMgr_S.UserName);
        Assert.Null(_JDExternalMesMgr_S.UserPassword);
    }
}
