/*
 * The descriptor of the login's protobuf file (login.proto, package ProtobufLogin, proto3), which
 * the generated messages answer as their Descriptor. It is built here from a FileDescriptorProto
 * rather than from embedded descriptor bytes. Message order is the one the generated code indexes:
 * 0 PBF_MB_LogonVistor, 1 PBF_MB_CustomUserDataInfo, 3 PBF_GP_ModifyPersonalInfo,
 * 4 PBF_GP_ModifyPersonalInfoSuccess; slot 2 is a message the code never uses, kept empty and
 * without a class so that the indices hold. Enum 0 is ModifyPersonalType.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using Type = global::Google.Protobuf.Reflection.FieldDescriptorProto.Types.Type;

namespace ProtobufLogin {

  public static partial class ProtobufLoginReflection {

    #region Descriptor
    /// <summary>File descriptor for login.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set once by the static constructor, which the runtime runs before the first access to
    /// Descriptor, so every message's Descriptor property sees the finished file.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static ProtobufLoginReflection() {
      // The package is the prefix of the full names that the type references use, so
      // ".ProtobufLogin.ModifyPersonalType" resolves only while Package stays "ProtobufLogin".
      pbr::FileDescriptorProto file = new pbr::FileDescriptorProto {
        Name = "login.proto",
        Package = "ProtobufLogin",
        Syntax = "proto3",
      };

      // Field numbers and types here must agree with the tags the message classes read and write.
      // For example, field 5 declared as String matches tag 42 (5<<3|2) in PBF_MB_LogonVistor.
      file.MessageType.Add(Message("PBF_MB_LogonVistor",
          Field("wModuleID", 1, Type.Uint32),
          Field("dwPlazaVersion", 2, Type.Uint32),
          Field("nVersionRes", 3, Type.Uint32),
          Field("cbDeviceType", 4, Type.Uint32),
          Field("account", 5, Type.String),
          Field("machineID", 6, Type.String),
          Field("IDChannel", 7, Type.Uint32),
          Field("nTypeTelecom2", 8, Type.Uint32),
          Field("clientAddr", 9, Type.Uint32)));
      file.MessageType.Add(Message("PBF_MB_CustomUserDataInfo",
          Field("strCity", 1, Type.String),
          Field("dwGender", 2, Type.Int32),
          Field("strBirthday", 3, Type.String),
          Field("strRealName", 4, Type.String),
          Field("strPassPortID", 5, Type.String)));
      file.MessageType.Add(Message("PBF_Unused2"));
      // The enum field names its type by full name with a leading dot. The name is resolved
      // against the enum added below when FromGeneratedCode builds the file.
      file.MessageType.Add(Message("PBF_GP_ModifyPersonalInfo",
          Field("Type", 1, Type.Enum, ".ProtobufLogin.ModifyPersonalType"),
          Field("dwUserID", 2, Type.Uint32),
          Field("strPassword", 3, Type.String),
          Field("strNickName", 4, Type.String),
          Field("strRealName", 5, Type.String),
          Field("strPassPortID", 6, Type.String),
          Field("strCity", 7, Type.String),
          Field("dwGender", 8, Type.Int32),
          Field("strBirthday", 9, Type.String)));
      file.MessageType.Add(Message("PBF_GP_ModifyPersonalInfoSuccess",
          Field("Type", 1, Type.Enum, ".ProtobufLogin.ModifyPersonalType"),
          Field("szChangedvalue", 2, Type.String)));

      pbr::EnumDescriptorProto modifyPersonalType = new pbr::EnumDescriptorProto { Name = "ModifyPersonalType" };
      // Each value's number is its index in this array, so strNickName is 0 and strBirthday is 4.
      // Reordering the array changes what the numbers on the wire mean. Index 0 supplies the zero
      // value that proto3 enums need first.
      string[] values = { "strNickName", "strPassPortID", "strCity", "dwGender", "strBirthday" };
      for (int i = 0; i < values.Length; i++) {
        modifyPersonalType.Value.Add(new pbr::EnumValueDescriptorProto { Name = values[i], Number = i });
      }
      file.EnumType.Add(modifyPersonalType);

      // The proto is serialized and handed to FromGeneratedCode with no dependencies. The
      // GeneratedClrTypeInfo entries pair with MessageType by position, with the null sitting at
      // position 2. Each name array lists CLR property names in the field order declared above, so
      // a change in either order would bind a property to the wrong field.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(pb::MessageExtensions.ToByteArray(file),
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ProtobufLogin.ModifyPersonalType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ProtobufLogin.PBF_MB_LogonVistor), global::ProtobufLogin.PBF_MB_LogonVistor.Parser, new[]{ "WModuleID", "DwPlazaVersion", "NVersionRes", "CbDeviceType", "Account", "MachineID", "IDChannel", "NTypeTelecom2", "ClientAddr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ProtobufLogin.PBF_MB_CustomUserDataInfo), global::ProtobufLogin.PBF_MB_CustomUserDataInfo.Parser, new[]{ "StrCity", "DwGender", "StrBirthday", "StrRealName", "StrPassPortID" }, null, null, null, null),
            null,
            new pbr::GeneratedClrTypeInfo(typeof(global::ProtobufLogin.PBF_GP_ModifyPersonalInfo), global::ProtobufLogin.PBF_GP_ModifyPersonalInfo.Parser, new[]{ "Type", "DwUserID", "StrPassword", "StrNickName", "StrRealName", "StrPassPortID", "StrCity", "DwGender", "StrBirthday" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ProtobufLogin.PBF_GP_ModifyPersonalInfoSuccess), global::ProtobufLogin.PBF_GP_ModifyPersonalInfoSuccess.Parser, new[]{ "Type", "SzChangedvalue" }, null, null, null, null)
          }));
    }

    /// <summary>
    /// Builds a message descriptor from the given fields; with none it describes an empty message.
    /// </summary>
    private static pbr::DescriptorProto Message(string name, params pbr::FieldDescriptorProto[] fields) {
      pbr::DescriptorProto message = new pbr::DescriptorProto { Name = name };
      message.Field.AddRange(fields);
      return message;
    }

    /// <summary>
    /// Every field is a singular Optional field. The type name is set only when given, as for the
    /// enum fields, and is left unset for scalar types.
    /// </summary>
    private static pbr::FieldDescriptorProto Field(string name, int number, Type type, string typeName = null) {
      pbr::FieldDescriptorProto field = new pbr::FieldDescriptorProto {
        Name = name,
        Number = number,
        Type = type,
        Label = pbr::FieldDescriptorProto.Types.Label.Optional,
      };
      if (typeName != null) {
        field.TypeName = typeName;
      }
      return field;
    }
    #endregion

  }
}
