/*
 * Declares which personal profile field a modify request targets, with each member keeping its
 * original protobuf name through the OriginalName attribute.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace ProtobufLogin {

  #region Enums
  /// <summary>
  /// 修改个人信息的项类型
  /// </summary>
  public enum ModifyPersonalType {
    /// <summary>
    /// Being zero, this member is also the protobuf default when the field is unset.
    /// </summary>
    [pbr::OriginalName("strNickName")] StrNickName = 0,
    [pbr::OriginalName("strPassPortID")] StrPassPortId = 1,
    [pbr::OriginalName("strCity")] StrCity = 2,
    [pbr::OriginalName("dwGender")] DwGender = 3,
    [pbr::OriginalName("strBirthday")] StrBirthday = 4,
  }
  #endregion

}
