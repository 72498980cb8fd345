/*
 * Defines two protobuf message classes that share one pattern: PBF_GP_ModifyPersonalInfo carries a
 * ModifyPersonalType, a user id, seven strings and an int, and PBF_GP_ModifyPersonalInfoSuccess
 * carries a ModifyPersonalType and one string. Each field starts at its default (the enum's
 * StrNickName value, zero or the empty string), and only fields away from that default are
 * written, counted in the size or copied by a merge. Parsing runs through the static Parser, which
 * builds an empty instance and feeds it tag/value pairs from a CodedInputStream. Tags the class
 * does not know are kept in _unknownFields and written back out, so data survives a
 * parse-and-write round trip. CalculateSize and WriteTo must apply identical skip tests, or the
 * size they report will disagree with the bytes they write.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ProtobufLogin {

#region Messages
public sealed partial class PBF_GP_ModifyPersonalInfo : pb::IMessage<PBF_GP_ModifyPersonalInfo> {
  /// <summary>
  /// One parser per class, shared by all callers; its factory yields a fresh empty message, so a
  /// parse never starts from leftover state.
  /// </summary>
  private static readonly pb::MessageParser<PBF_GP_ModifyPersonalInfo> _parser = new pb::MessageParser<PBF_GP_ModifyPersonalInfo>(() => new PBF_GP_ModifyPersonalInfo());
  /// <summary>
  /// Stays null until a merge or parse brings in a field whose tag this class does not handle;
  /// every use below checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PBF_GP_ModifyPersonalInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up this message's descriptor by position 3 in ProtobufLoginReflection's message list,
    // so that position has to match this type.
    get { return global::ProtobufLogin.ProtobufLoginReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfo(PBF_GP_ModifyPersonalInfo other) : this() {
    // Fields are copied one by one; the strings are immutable, so the copy and the source can
    // share them.
    type_ = other.type_;
    dwUserID_ = other.dwUserID_;
    strPassword_ = other.strPassword_;
    strNickName_ = other.strNickName_;
    strRealName_ = other.strRealName_;
    strPassPortID_ = other.strPassPortID_;
    strCity_ = other.strCity_;
    dwGender_ = other.dwGender_;
    strBirthday_ = other.strBirthday_;
    // Unknown fields are cloned rather than shared, so a later merge into the copy cannot change
    // the source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfo Clone() {
    return new PBF_GP_ModifyPersonalInfo(this);
  }

  /// <summary>Field number for the "Type" field.</summary>
  public const int TypeFieldNumber = 1;
  /// <summary>
  /// This value is the default: it is skipped on write, excluded from the hash and never copied by
  /// MergeFrom(message).
  /// </summary>
  private global::ProtobufLogin.ModifyPersonalType type_ = global::ProtobufLogin.ModifyPersonalType.StrNickName;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ProtobufLogin.ModifyPersonalType Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "dwUserID" field.</summary>
  public const int DwUserIDFieldNumber = 2;
  private uint dwUserID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint DwUserID {
    get { return dwUserID_; }
    set {
      dwUserID_ = value;
    }
  }

  /// <summary>Field number for the "strPassword" field.</summary>
  public const int StrPasswordFieldNumber = 3;
  /// <summary>
  /// Every string field starts as "" and not null, which lets the Length checks below run without a
  /// null test.
  /// </summary>
  private string strPassword_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrPassword {
    get { return strPassword_; }
    set {
      // Passing null throws an ArgumentNullException; to clear the field, assign "" instead.
      strPassword_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strNickName" field.</summary>
  public const int StrNickNameFieldNumber = 4;
  private string strNickName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrNickName {
    get { return strNickName_; }
    set {
      strNickName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strRealName" field.</summary>
  public const int StrRealNameFieldNumber = 5;
  private string strRealName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrRealName {
    get { return strRealName_; }
    set {
      strRealName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strPassPortID" field.</summary>
  public const int StrPassPortIDFieldNumber = 6;
  private string strPassPortID_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrPassPortID {
    get { return strPassPortID_; }
    set {
      strPassPortID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strCity" field.</summary>
  public const int StrCityFieldNumber = 7;
  private string strCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrCity {
    get { return strCity_; }
    set {
      strCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "dwGender" field.</summary>
  public const int DwGenderFieldNumber = 8;
  private int dwGender_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int DwGender {
    get { return dwGender_; }
    set {
      dwGender_ = value;
    }
  }

  /// <summary>Field number for the "strBirthday" field.</summary>
  public const int StrBirthdayFieldNumber = 9;
  private string strBirthday_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrBirthday {
    get { return strBirthday_; }
    set {
      strBirthday_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as PBF_GP_ModifyPersonalInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PBF_GP_ModifyPersonalInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares each field with its typed operator, so strings are compared ordinally by value.
    if (Type != other.Type) return false;
    if (DwUserID != other.DwUserID) return false;
    if (StrPassword != other.StrPassword) return false;
    if (StrNickName != other.StrNickName) return false;
    if (StrRealName != other.StrRealName) return false;
    if (StrPassPortID != other.StrPassPortID) return false;
    if (StrCity != other.StrCity) return false;
    if (DwGender != other.DwGender) return false;
    if (StrBirthday != other.StrBirthday) return false;
    // Two messages with the same known fields still differ if they carry different unknown data.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Default-valued fields add nothing to the XOR, so a fresh message hashes to 1, matching
    // Equals for messages that differ from defaults in no field.
    int hash = 1;
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) hash ^= Type.GetHashCode();
    if (DwUserID != 0) hash ^= DwUserID.GetHashCode();
    if (StrPassword.Length != 0) hash ^= StrPassword.GetHashCode();
    if (StrNickName.Length != 0) hash ^= StrNickName.GetHashCode();
    if (StrRealName.Length != 0) hash ^= StrRealName.GetHashCode();
    if (StrPassPortID.Length != 0) hash ^= StrPassPortID.GetHashCode();
    if (StrCity.Length != 0) hash ^= StrCity.GetHashCode();
    if (DwGender != 0) hash ^= DwGender.GetHashCode();
    if (StrBirthday.Length != 0) hash ^= StrBirthday.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Defaults are omitted, and a reader treats a missing field as its default, so an unset Type
    // costs zero bytes.
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      // The raw tag is the field number shifted left three bits with the wire type in the low
      // bits: field 1, varint gives 1<<3|0 = 8.
      output.WriteRawTag(8);
      output.WriteEnum((int) Type);
    }
    if (DwUserID != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(DwUserID);
    }
    if (StrPassword.Length != 0) {
      // Field 3, length-delimited wire type 2, gives 3<<3|2 = 26; the later string tags 34, 42,
      // 50, 58 and 74 follow the same formula for fields 4 to 7 and 9.
      output.WriteRawTag(26);
      output.WriteString(StrPassword);
    }
    if (StrNickName.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(StrNickName);
    }
    if (StrRealName.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(StrRealName);
    }
    if (StrPassPortID.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(StrPassPortID);
    }
    if (StrCity.Length != 0) {
      output.WriteRawTag(58);
      output.WriteString(StrCity);
    }
    if (DwGender != 0) {
      // Field 8, varint gives 8<<3|0 = 64.
      output.WriteRawTag(64);
      output.WriteInt32(DwGender);
    }
    if (StrBirthday.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(StrBirthday);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      // Every field number here is below 16, so each tag fits in one varint byte; that accounts
      // for the leading 1.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (DwUserID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DwUserID);
    }
    if (StrPassword.Length != 0) {
      // ComputeStringSize includes the length prefix: StrPassword "abcd" adds 1 tag + 1 length + 4
      // UTF-8 bytes = 6.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrPassword);
    }
    if (StrNickName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrNickName);
    }
    if (StrRealName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrRealName);
    }
    if (StrPassPortID.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrPassPortID);
    }
    if (StrCity.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrCity);
    }
    if (DwGender != 0) {
      // A negative DwGender is sign-extended to ten varint bytes, so -1 adds 1 + 10 = 11 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DwGender);
    }
    if (StrBirthday.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrBirthday);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PBF_GP_ModifyPersonalInfo other) {
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a merge can never reset a field: if this StrCity is
    // "A" and other's is "", it stays "A".
    if (other.Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      Type = other.Type;
    }
    if (other.DwUserID != 0) {
      DwUserID = other.DwUserID;
    }
    if (other.StrPassword.Length != 0) {
      StrPassword = other.StrPassword;
    }
    if (other.StrNickName.Length != 0) {
      StrNickName = other.StrNickName;
    }
    if (other.StrRealName.Length != 0) {
      StrRealName = other.StrRealName;
    }
    if (other.StrPassPortID.Length != 0) {
      StrPassPortID = other.StrPassPortID;
    }
    if (other.StrCity.Length != 0) {
      StrCity = other.StrCity;
    }
    if (other.DwGender != 0) {
      DwGender = other.DwGender;
    }
    if (other.StrBirthday.Length != 0) {
      StrBirthday = other.StrBirthday;
    }
    // Unknown fields are combined, not replaced, so data held by either side is kept.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; a field that appears twice
    // is simply assigned twice, so the last value wins.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not listed, including a known field number arriving with another wire type, is
          // stored in _unknownFields instead of being dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // The raw integer is cast without a range check, so a value outside the enum's named
          // members is kept as is.
          Type = (global::ProtobufLogin.ModifyPersonalType) input.ReadEnum();
          break;
        }
        case 16: {
          DwUserID = input.ReadUInt32();
          break;
        }
        case 26: {
          // The setter applies CheckNotNull here too; ReadString yields "" for a zero-length
          // field.
          StrPassword = input.ReadString();
          break;
        }
        case 34: {
          StrNickName = input.ReadString();
          break;
        }
        case 42: {
          StrRealName = input.ReadString();
          break;
        }
        case 50: {
          StrPassPortID = input.ReadString();
          break;
        }
        case 58: {
          StrCity = input.ReadString();
          break;
        }
        case 64: {
          DwGender = input.ReadInt32();
          break;
        }
        case 74: {
          StrBirthday = input.ReadString();
          break;
        }
      }
    }
  }
}

public sealed partial class PBF_GP_ModifyPersonalInfoSuccess : pb::IMessage<PBF_GP_ModifyPersonalInfoSuccess> {
  private static readonly pb::MessageParser<PBF_GP_ModifyPersonalInfoSuccess> _parser = new pb::MessageParser<PBF_GP_ModifyPersonalInfoSuccess>(() => new PBF_GP_ModifyPersonalInfoSuccess());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PBF_GP_ModifyPersonalInfoSuccess> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position 4 in ProtobufLoginReflection's message list; it has to match this type just as
    // position 3 matches the class above.
    get { return global::ProtobufLogin.ProtobufLoginReflection.Descriptor.MessageTypes[4]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfoSuccess() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfoSuccess(PBF_GP_ModifyPersonalInfoSuccess other) : this() {
    // The same field-by-field copy as in the class above, with the unknown fields cloned on the
    // next line.
    type_ = other.type_;
    szChangedvalue_ = other.szChangedvalue_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_GP_ModifyPersonalInfoSuccess Clone() {
    return new PBF_GP_ModifyPersonalInfoSuccess(this);
  }

  /// <summary>Field number for the "Type" field.</summary>
  public const int TypeFieldNumber = 1;
  /// <summary>
  /// Same enum default as in the request class, with the same skipping on write, hash and merge.
  /// </summary>
  private global::ProtobufLogin.ModifyPersonalType type_ = global::ProtobufLogin.ModifyPersonalType.StrNickName;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ProtobufLogin.ModifyPersonalType Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "szChangedvalue" field.</summary>
  public const int SzChangedvalueFieldNumber = 2;
  /// <summary>
  /// Starts as "" so the Length tests in WriteTo, CalculateSize and MergeFrom need no null check.
  /// </summary>
  private string szChangedvalue_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string SzChangedvalue {
    get { return szChangedvalue_; }
    set {
      szChangedvalue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as PBF_GP_ModifyPersonalInfoSuccess);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PBF_GP_ModifyPersonalInfoSuccess other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    // Ordinal string comparison; an empty value equals an unset one because both are "".
    if (SzChangedvalue != other.SzChangedvalue) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    // As in the class above, an all-default message hashes to 1.
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) hash ^= Type.GetHashCode();
    if (SzChangedvalue.Length != 0) hash ^= SzChangedvalue.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      output.WriteRawTag(8);
      output.WriteEnum((int) Type);
    }
    if (SzChangedvalue.Length != 0) {
      // Field 2, length-delimited gives 2<<3|2 = 18.
      output.WriteRawTag(18);
      output.WriteString(SzChangedvalue);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (SzChangedvalue.Length != 0) {
      // For example, SzChangedvalue "xy" adds 1 tag + 1 length + 2 bytes = 4.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(SzChangedvalue);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PBF_GP_ModifyPersonalInfoSuccess other) {
    if (other == null) {
      return;
    }
    if (other.Type != global::ProtobufLogin.ModifyPersonalType.StrNickName) {
      Type = other.Type;
    }
    // An empty incoming value leaves the current value in place.
    if (other.SzChangedvalue.Length != 0) {
      SzChangedvalue = other.SzChangedvalue;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Tags other than 8 and 18 go to _unknownFields, which lets a newer sender's extra
          // fields pass through unchanged when the message is written again.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          Type = (global::ProtobufLogin.ModifyPersonalType) input.ReadEnum();
          break;
        }
        // Reads the length prefix and then that many UTF-8 bytes; when 18 is repeated, the last
        // value is the one kept.
        case 18: {
          SzChangedvalue = input.ReadString();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
