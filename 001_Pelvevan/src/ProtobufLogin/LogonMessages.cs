/*
 * The login's protobuf messages beside login.cs: the visitor logon request (sent as 100/9) and
 * the user's custom data carried inside CMD_MB_LogonSuccess.
 * Field numbers and types are those of ProtobufLoginReflection's descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ProtobufLogin {

#region Messages
public sealed partial class PBF_MB_LogonVistor : pb::IMessage<PBF_MB_LogonVistor> {
  /// <summary>
  /// Parser.ParseFrom builds an empty instance through this factory and fills it with
  /// MergeFrom(CodedInputStream), so the parameterless constructor must stay usable.
  /// </summary>
  private static readonly pb::MessageParser<PBF_MB_LogonVistor> _parser = new pb::MessageParser<PBF_MB_LogonVistor>(() => new PBF_MB_LogonVistor());
  /// <summary>
  /// Holds fields whose tag MergeFrom does not recognise. It stays null until one arrives. It is
  /// copied, compared, hashed, sized and written out along with the known fields, so such data
  /// survives a read and write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PBF_MB_LogonVistor> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 of the file's MessageTypes. It must follow the order in which
    // ProtobufLoginReflection adds messages, or reflection and JSON formatting would describe this
    // class with another message's fields.
    get { return global::ProtobufLogin.ProtobufLoginReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface member, so IMessage callers get the same static descriptor.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_LogonVistor() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_LogonVistor(PBF_MB_LogonVistor other) : this() {
    // Every field is a uint or an immutable string, so plain assignment gives an independent copy;
    // only the unknown-field set is cloned on its own.
    wModuleID_ = other.wModuleID_;
    dwPlazaVersion_ = other.dwPlazaVersion_;
    nVersionRes_ = other.nVersionRes_;
    cbDeviceType_ = other.cbDeviceType_;
    account_ = other.account_;
    machineID_ = other.machineID_;
    iDChannel_ = other.iDChannel_;
    nTypeTelecom2_ = other.nTypeTelecom2_;
    clientAddr_ = other.clientAddr_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_LogonVistor Clone() {
    // Goes through the copy constructor, so the result compares equal to this message under
    // Equals.
    return new PBF_MB_LogonVistor(this);
  }

  /// <summary>Field number for the "wModuleID" field.</summary>
  public const int WModuleIDFieldNumber = 1;
  /// <summary>
  /// Starts at 0, the proto3 default. A 0 is never written, so the receiver cannot tell an unset
  /// field from one set to 0; the same holds for each numeric field below.
  /// </summary>
  private uint wModuleID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint WModuleID {
    get { return wModuleID_; }
    set {
      wModuleID_ = value;
    }
  }

  /// <summary>Field number for the "dwPlazaVersion" field.</summary>
  public const int DwPlazaVersionFieldNumber = 2;
  private uint dwPlazaVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint DwPlazaVersion {
    get { return dwPlazaVersion_; }
    set {
      dwPlazaVersion_ = value;
    }
  }

  /// <summary>Field number for the "nVersionRes" field.</summary>
  public const int NVersionResFieldNumber = 3;
  private uint nVersionRes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint NVersionRes {
    get { return nVersionRes_; }
    set {
      nVersionRes_ = value;
    }
  }

  /// <summary>Field number for the "cbDeviceType" field.</summary>
  public const int CbDeviceTypeFieldNumber = 4;
  private uint cbDeviceType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint CbDeviceType {
    get { return cbDeviceType_; }
    set {
      cbDeviceType_ = value;
    }
  }

  /// <summary>Field number for the "account" field.</summary>
  public const int AccountFieldNumber = 5;
  /// <summary>
  /// Starts as the empty string, never null: the setter throws ArgumentNullException on null
  /// through CheckNotNull, so the Length checks in WriteTo, CalculateSize and GetHashCode need no
  /// null test. MachineID works the same way.
  /// </summary>
  private string account_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Account {
    get { return account_; }
    set {
      account_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "machineID" field.</summary>
  public const int MachineIDFieldNumber = 6;
  private string machineID_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string MachineID {
    get { return machineID_; }
    set {
      machineID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "IDChannel" field.</summary>
  public const int IDChannelFieldNumber = 7;
  private uint iDChannel_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IDChannel {
    get { return iDChannel_; }
    set {
      iDChannel_ = value;
    }
  }

  /// <summary>Field number for the "nTypeTelecom2" field.</summary>
  public const int NTypeTelecom2FieldNumber = 8;
  private uint nTypeTelecom2_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint NTypeTelecom2 {
    get { return nTypeTelecom2_; }
    set {
      nTypeTelecom2_ = value;
    }
  }

  /// <summary>Field number for the "clientAddr" field.</summary>
  public const int ClientAddrFieldNumber = 9;
  private uint clientAddr_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ClientAddr {
    get { return clientAddr_; }
    set {
      clientAddr_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // The 'as' cast turns any object of another type into null, which the typed overload reports
    // as unequal.
    return Equals(other as PBF_MB_LogonVistor);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PBF_MB_LogonVistor other) {
    // Null is never equal, and the same reference is equal without comparing any fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (WModuleID != other.WModuleID) return false;
    if (DwPlazaVersion != other.DwPlazaVersion) return false;
    if (NVersionRes != other.NVersionRes) return false;
    if (CbDeviceType != other.CbDeviceType) return false;
    // C# string != compares contents ordinally, not references, so two separately parsed accounts
    // with the same text are equal.
    if (Account != other.Account) return false;
    if (MachineID != other.MachineID) return false;
    if (IDChannel != other.IDChannel) return false;
    if (NTypeTelecom2 != other.NTypeTelecom2) return false;
    if (ClientAddr != other.ClientAddr) return false;
    // The static object.Equals treats two null sets as equal, so messages without unknown fields
    // compare by their known fields alone.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only the non-default fields plus the unknown fields. A message with
    // every field at its default and no unknown fields hashes to 1.
    int hash = 1;
    if (WModuleID != 0) hash ^= WModuleID.GetHashCode();
    if (DwPlazaVersion != 0) hash ^= DwPlazaVersion.GetHashCode();
    if (NVersionRes != 0) hash ^= NVersionRes.GetHashCode();
    if (CbDeviceType != 0) hash ^= CbDeviceType.GetHashCode();
    if (Account.Length != 0) hash ^= Account.GetHashCode();
    if (MachineID.Length != 0) hash ^= MachineID.GetHashCode();
    if (IDChannel != 0) hash ^= IDChannel.GetHashCode();
    if (NTypeTelecom2 != 0) hash ^= NTypeTelecom2.GetHashCode();
    if (ClientAddr != 0) hash ^= ClientAddr.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Renders the message as JSON for logs and the debugger. It works from the descriptor, so it
    // depends on ProtobufLoginReflection being built.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Writes fields in field-number order, each as a one-byte tag (field number shifted left 3, ORed
  /// with the wire type) followed by its value. Tag 8 is field 1 as a varint (1&lt;&lt;3|0), and
  /// tag 42 is field 5 as length-delimited (5&lt;&lt;3|2). Zero numbers and empty strings are
  /// skipped, so a default message with no unknown fields writes no bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (WModuleID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(WModuleID);
    }
    if (DwPlazaVersion != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(DwPlazaVersion);
    }
    if (NVersionRes != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(NVersionRes);
    }
    if (CbDeviceType != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(CbDeviceType);
    }
    if (Account.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(Account);
    }
    if (MachineID.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(MachineID);
    }
    if (IDChannel != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(IDChannel);
    }
    if (NTypeTelecom2 != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(NTypeTelecom2);
    }
    if (ClientAddr != 0) {
      output.WriteRawTag(72);
      output.WriteUInt32(ClientAddr);
    }
    // Unknown fields go out last, after the known ones, under the field numbers they were read
    // with.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Must add up to exactly what WriteTo emits, since serialization sizes its buffer and any
    // length prefix from this. The 1 is the tag byte, which fits in one byte because every field
    // number here is at most 15. Example: WModuleID 300 needs a two-byte varint, giving 1 + 2 = 3,
    // and Account "abc" gives 1 + (1 length byte + 3 UTF-8 bytes) = 5.
    int size = 0;
    if (WModuleID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(WModuleID);
    }
    if (DwPlazaVersion != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DwPlazaVersion);
    }
    if (NVersionRes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NVersionRes);
    }
    if (CbDeviceType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CbDeviceType);
    }
    if (Account.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Account);
    }
    if (MachineID.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(MachineID);
    }
    if (IDChannel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IDChannel);
    }
    if (NTypeTelecom2 != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NTypeTelecom2);
    }
    if (ClientAddr != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ClientAddr);
    }
    // Counted so that the size still matches WriteTo when parsing kept unknown fields.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PBF_MB_LogonVistor other) {
    // Merging null does nothing rather than failing.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so a merge can set fields but never reset one to 0 or the
    // empty string. For example, merging {WModuleID 0, Account "x"} into {WModuleID 5} yields
    // {WModuleID 5, Account "x"}.
    if (other.WModuleID != 0) {
      WModuleID = other.WModuleID;
    }
    if (other.DwPlazaVersion != 0) {
      DwPlazaVersion = other.DwPlazaVersion;
    }
    if (other.NVersionRes != 0) {
      NVersionRes = other.NVersionRes;
    }
    if (other.CbDeviceType != 0) {
      CbDeviceType = other.CbDeviceType;
    }
    if (other.Account.Length != 0) {
      Account = other.Account;
    }
    if (other.MachineID.Length != 0) {
      MachineID = other.MachineID;
    }
    if (other.IDChannel != 0) {
      IDChannel = other.IDChannel;
    }
    if (other.NTypeTelecom2 != 0) {
      NTypeTelecom2 = other.NTypeTelecom2;
    }
    if (other.ClientAddr != 0) {
      ClientAddr = other.ClientAddr;
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag answers 0 at the end of the input, which ends the loop. Fields may arrive in any
    // order, and each is handled as it comes.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not listed is stored in the unknown set with its payload instead of failing.
          // This includes a known field number with an unexpected wire type, such as tag 10 for
          // field 1.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // A tag that repeats overwrites the earlier value, so the last occurrence wins.
          WModuleID = input.ReadUInt32();
          break;
        }
        case 16: {
          DwPlazaVersion = input.ReadUInt32();
          break;
        }
        case 24: {
          NVersionRes = input.ReadUInt32();
          break;
        }
        case 32: {
          CbDeviceType = input.ReadUInt32();
          break;
        }
        case 42: {
          // ReadString decodes the length-prefixed bytes as UTF-8.
          Account = input.ReadString();
          break;
        }
        case 50: {
          MachineID = input.ReadString();
          break;
        }
        case 56: {
          IDChannel = input.ReadUInt32();
          break;
        }
        case 64: {
          NTypeTelecom2 = input.ReadUInt32();
          break;
        }
        case 72: {
          ClientAddr = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

public sealed partial class PBF_MB_CustomUserDataInfo : pb::IMessage<PBF_MB_CustomUserDataInfo> {
  /// <summary>
  /// Same parsing path as PBF_MB_LogonVistor: the factory yields an empty message that
  /// MergeFrom(CodedInputStream) fills.
  /// </summary>
  private static readonly pb::MessageParser<PBF_MB_CustomUserDataInfo> _parser = new pb::MessageParser<PBF_MB_CustomUserDataInfo>(() => new PBF_MB_CustomUserDataInfo());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PBF_MB_CustomUserDataInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 in ProtobufLoginReflection's MessageTypes, the second message added there.
    get { return global::ProtobufLogin.ProtobufLoginReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_CustomUserDataInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_CustomUserDataInfo(PBF_MB_CustomUserDataInfo other) : this() {
    // Four strings and one int, all immutable or value types, so assignment copies them fully; the
    // unknown fields are cloned separately.
    strCity_ = other.strCity_;
    dwGender_ = other.dwGender_;
    strBirthday_ = other.strBirthday_;
    strRealName_ = other.strRealName_;
    strPassPortID_ = other.strPassPortID_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PBF_MB_CustomUserDataInfo Clone() {
    return new PBF_MB_CustomUserDataInfo(this);
  }

  /// <summary>Field number for the "strCity" field.</summary>
  public const int StrCityFieldNumber = 1;
  /// <summary>
  /// All four string fields start as "" and reject null through CheckNotNull, like the strings of
  /// the logon message.
  /// </summary>
  private string strCity_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrCity {
    get { return strCity_; }
    set {
      strCity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "dwGender" field.</summary>
  public const int DwGenderFieldNumber = 2;
  /// <summary>
  /// A signed int32, unlike the uint fields of the logon message. Negative values are allowed, and
  /// they change the encoded size (see CalculateSize).
  /// </summary>
  private int dwGender_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int DwGender {
    get { return dwGender_; }
    set {
      dwGender_ = value;
    }
  }

  /// <summary>Field number for the "strBirthday" field.</summary>
  public const int StrBirthdayFieldNumber = 3;
  private string strBirthday_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrBirthday {
    get { return strBirthday_; }
    set {
      strBirthday_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strRealName" field.</summary>
  public const int StrRealNameFieldNumber = 4;
  private string strRealName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrRealName {
    get { return strRealName_; }
    set {
      strRealName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "strPassPortID" field.</summary>
  public const int StrPassPortIDFieldNumber = 5;
  private string strPassPortID_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string StrPassPortID {
    get { return strPassPortID_; }
    set {
      strPassPortID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as PBF_MB_CustomUserDataInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PBF_MB_CustomUserDataInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields compare in declaration order and stop at the first difference; the unknown fields are
    // compared last.
    if (StrCity != other.StrCity) return false;
    if (DwGender != other.DwGender) return false;
    if (StrBirthday != other.StrBirthday) return false;
    if (StrRealName != other.StrRealName) return false;
    if (StrPassPortID != other.StrPassPortID) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Same scheme as the logon message: start at 1 and XOR in the non-default fields.
    int hash = 1;
    if (StrCity.Length != 0) hash ^= StrCity.GetHashCode();
    if (DwGender != 0) hash ^= DwGender.GetHashCode();
    if (StrBirthday.Length != 0) hash ^= StrBirthday.GetHashCode();
    if (StrRealName.Length != 0) hash ^= StrRealName.GetHashCode();
    if (StrPassPortID.Length != 0) hash ^= StrPassPortID.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Tags 10, 26, 34 and 42 are fields 1, 3, 4 and 5 as length-delimited strings (n&lt;&lt;3|2).
  /// Tag 16 is field 2 as a varint (2&lt;&lt;3|0).
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (StrCity.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(StrCity);
    }
    if (DwGender != 0) {
      output.WriteRawTag(16);
      // WriteInt32 sign-extends a negative value to 64 bits, so a negative gender always takes ten
      // varint bytes.
      output.WriteInt32(DwGender);
    }
    if (StrBirthday.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(StrBirthday);
    }
    if (StrRealName.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(StrRealName);
    }
    if (StrPassPortID.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(StrPassPortID);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Mirrors WriteTo byte for byte. Example: DwGender -1 costs 1 tag byte + 10 varint bytes = 11,
    // while DwGender 1 costs 1 + 1 = 2, and StrCity "Oslo" costs 1 + 1 + 4 = 6.
    int size = 0;
    if (StrCity.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrCity);
    }
    if (DwGender != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DwGender);
    }
    if (StrBirthday.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrBirthday);
    }
    if (StrRealName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrRealName);
    }
    if (StrPassPortID.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(StrPassPortID);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PBF_MB_CustomUserDataInfo other) {
    // Null merges nothing. As in the logon message, only non-empty strings and a non-zero DwGender
    // overwrite, so a gender of 0 cannot be merged in.
    if (other == null) {
      return;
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
    if (other.StrRealName.Length != 0) {
      StrRealName = other.StrRealName;
    }
    if (other.StrPassPortID.Length != 0) {
      StrPassPortID = other.StrPassPortID;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Same read loop as the logon message: unknown or mis-typed tags go to the unknown set, and
    // repeats keep the last value.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          StrCity = input.ReadString();
          break;
        }
        case 16: {
          // ReadInt32 reads a varint and keeps its low 32 bits, so the ten-byte form of a negative
          // value reads back as that value.
          DwGender = input.ReadInt32();
          break;
        }
        case 26: {
          StrBirthday = input.ReadString();
          break;
        }
        case 34: {
          StrRealName = input.ReadString();
          break;
        }
        case 42: {
          StrPassPortID = input.ReadString();
          break;
        }
      }
    }
  }

}
#endregion

}

#endregion Designer generated code
