/*
 * Defines protobuf-net message contracts for operations on levels and folders, in which the
 * serializer maps each public field to a numbered protobuf tag. Most operations have a request
 * class and a matching response class. Most requests begin with the same pair: an author message
 * at tag 1 and a dir string at tag 2, followed by fields specific to the operation. Every scalar
 * and nested field is optional, and its DefaultValue equals its initializer. A value left at its
 * default is therefore not written, and the reader gets it back from the initializer. Repeated
 * fields are readonly lists that deserialization fills by appending.
 */
namespace IxneLix.Common.Config {

  /// <summary>
  /// The contract Name sets the message name protobuf-net uses for this type, and Serializable also
  /// opens it to .NET runtime serializers. The request sends author, dir, desc and setting but no
  /// level_id; level_id appears only in the response.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelIdCreateRequest")]
  public class PBM3LevelIdCreateRequest {
    /// <summary>
    /// A null author is not written at all, so the receiver also sees null. Every nested message
    /// field in this file behaves the same way, so readers must null-check before dereferencing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    /// <summary>
    /// An empty string equals the DefaultValue and is skipped on write. An empty dir and a missing
    /// dir are therefore indistinguishable on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    /// <summary>
    /// Tags 3 and 4 carry desc and setting here. The same pair sits at tags 3 and 4 in the unlock,
    /// import and modify-sync requests.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Each class is its own message, so tags 1 to 3 here are unrelated to the request's tags even
  /// where a field name such as dir repeats. The import response has exactly this shape.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelIdCreateResponse")]
  public class PBM3LevelIdCreateResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"cur_folder", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3Folder cur_folder = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

  }

  /// <summary>
  /// This request breaks the common layout. After author, tag 2 is an enum, and the two directory
  /// strings sit at tags 3 and 4, with dst_dir ahead of src_dir in tag order.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelIdVerifyRequest")]
  public class PBM3LevelIdVerifyRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    /// <summary>
    /// TwosComplement writes the enum's underlying value as a plain varint. When the value equals
    /// E_Verify_Create it is not written, so the receiver reads E_Verify_Create whether the sender
    /// chose it or left the field out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"verify_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EVerifyType.E_Verify_Create)]
    public EVerifyType verify_type = EVerifyType.E_Verify_Create;

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"dst_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dst_dir = "";

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"src_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string src_dir = "";
  }

  /// <summary>
  /// Carries the same enum at tag 2, with the same default, next to a signed ret_code at tag 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelIdVerifyResponse")]
  public class PBM3LevelIdVerifyResponse {
    /// <summary>
    /// ZigZag keeps small values of either sign short: 0 maps to 0, -1 to 1 and 1 to 2, each one
    /// byte, where a plain varint spends ten bytes on -1. A zero ret_code is not written. Switching
    /// to another DataFormat changes the bytes and breaks peers that still expect ZigZag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ret_code", DataFormat = global::ProtoBuf.DataFormat.ZigZag), global::System.ComponentModel.DefaultValue(default(int))]
    public int ret_code = default(int);

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"verify_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EVerifyType.E_Verify_Create)]
    public EVerifyType verify_type = EVerifyType.E_Verify_Create;

  }

  /// <summary>
  /// Identifies one level by author, dir and level_id at tags 1 to 3. The lock and delete requests
  /// use the same three fields with the same tags.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelSettingRequest")]
  public class PBM3LevelSettingRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";
  }

  /// <summary>
  /// Returns dir with the desc and setting messages. Either nested field can arrive null when the
  /// sender leaves it unset.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelSettingResponse")]
  public class PBM3LevelSettingResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;

  }

  /// <summary>
  /// Has the same fields and tags as the setting and delete requests. The types stay distinct, each
  /// with its own contract name.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelLockRequest")]
  public class PBM3LevelLockRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";
  }

  /// <summary>
  /// Its only field is desc. When desc is null the whole message serializes to zero bytes, which is
  /// why a reader cannot tell an empty response from one that was never filled.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelLockResponse")]
  public class PBM3LevelLockResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

  }

  /// <summary>
  /// Puts desc and setting at tags 3 and 4 instead of a level_id, matching the id-create request's
  /// layout field for field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelUnlockRequest")]
  public class PBM3LevelUnlockRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Same single-field shape as the lock response; a null desc leaves an empty message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelUnlockResponse")]
  public class PBM3LevelUnlockResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

  }

  /// <summary>
  /// Same three-field layout as the setting and lock requests.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelDeleteRequest")]
  public class PBM3LevelDeleteRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";
  }

  /// <summary>
  /// The reply holds a folder list message rather than a single folder.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelDeleteResponse")]
  public class PBM3LevelDeleteResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;

  }

  /// <summary>
  /// Extends the three-field layout with to_dir at tag 4 and an int order at tag 5.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelMoveRequest")]
  public class PBM3LevelMoveRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"to_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string to_dir = "";

    /// <summary>
    /// TwosComplement writes order as a plain varint. For example, order = 3 takes one byte, while
    /// order = -1 takes ten bytes because the value is sign-extended. Zero is not written, so an
    /// explicit 0 and an absent order read back alike.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int order = default(int);
  }

  /// <summary>
  /// Returns the folder list together with dir and level_id strings at tags 2 and 3.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelMoveResponse")]
  public class PBM3LevelMoveResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

  }

  /// <summary>
  /// Keeps the move request's five fields at the same tags 1 to 5 and adds new_level_id at tag 6.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelCopyRequest")]
  public class PBM3LevelCopyRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"to_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string to_dir = "";

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int order = default(int);

    /// <summary>
    /// Like every string here, an empty new_level_id is omitted and reads back as the empty
    /// initializer.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"new_level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string new_level_id = "";
  }

  /// <summary>
  /// Same three fields and tags as the move response.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelCopyResponse")]
  public class PBM3LevelCopyResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

  }

  /// <summary>
  /// Same four fields and tags as the id-create and unlock requests.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelImportRequest")]
  public class PBM3LevelImportRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Same shape as the id-create response: cur_folder, dir and level_id at tags 1 to 3.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelImportResponse")]
  public class PBM3LevelImportResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"cur_folder", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3Folder cur_folder = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

  }

  /// <summary>
  /// Carries all six copy-request fields at the same tags and adds a setting message at tag 7. A
  /// peer that knows only the copy layout skips tag 7 as an unknown field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelCopyLockRequest")]
  public class PBM3LevelCopyLockRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"to_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string to_dir = "";

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int order = default(int);

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"new_level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string new_level_id = "";

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Replaces the single level_id at tag 3 with a repeated list of ids.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchDeleteRequest")]
  public class PBM3LevelBatchDeleteRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    /// <summary>
    /// Repeated fields take no DefaultValue. Each element is written as its own tag-3 entry in list
    /// order; for example, two ids give two entries. On read, protobuf-net appends to the existing
    /// list instance, which is how a readonly field can still be filled. Merging into an instance
    /// that already holds ids appends to them. An empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name = @"level_id_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<string> level_id_list = new global::System.Collections.Generic.List<string>();
  }

  /// <summary>
  /// Reports a ZigZag ret_code, a single err_level_id and the resulting folder list.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchDeleteResponse")]
  public class PBM3LevelBatchDeleteResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ret_code", DataFormat = global::ProtoBuf.DataFormat.ZigZag), global::System.ComponentModel.DefaultValue(default(int))]
    public int ret_code = default(int);

    /// <summary>
    /// This is one string, not a list, so the response can name at most one level id even when the
    /// request lists many.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"err_level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string err_level_id = "";
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;

  }

  /// <summary>
  /// Bundles one desc and one setting as a nested message, so each entry of the batch-unlock list
  /// carries its own pair.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchUnlockItem")]
  public class PBM3LevelBatchUnlockItem {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Puts the batch at tag 3 as a list of item messages, after the usual author and dir.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchUnlockRequest")]
  public class PBM3LevelBatchUnlockRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    /// <summary>
    /// Each item is written as a length-delimited nested message under tag 3, one per element, and
    /// is appended in wire order on read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name = @"unlock_item_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<PBM3LevelBatchUnlockItem> unlock_item_list = new global::System.Collections.Generic.List<PBM3LevelBatchUnlockItem>();
  }

  /// <summary>
  /// Pairs ret_code and a single err_level_id with a repeated desc_list at tag 3. Like the other
  /// readonly lists, it is appended to during deserialization.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchUnlockResponse")]
  public class PBM3LevelBatchUnlockResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ret_code", DataFormat = global::ProtoBuf.DataFormat.ZigZag), global::System.ComponentModel.DefaultValue(default(int))]
    public int ret_code = default(int);

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"err_level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string err_level_id = "";
    
    [global::ProtoBuf.ProtoMember(3, Name = @"desc_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<PBLevelDescription> desc_list = new global::System.Collections.Generic.List<PBLevelDescription>();
  }

  /// <summary>
  /// Keeps the single move request's tags: the id list takes tag 3 where level_id was, to_dir stays
  /// at 4 and order at 5.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchMoveRequest")]
  public class PBM3LevelBatchMoveRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, Name = @"level_id_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<string> level_id_list = new global::System.Collections.Generic.List<string>();

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"to_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string to_dir = "";

    /// <summary>
    /// Same TwosComplement encoding as the single move's order; negative values cost ten bytes and
    /// zero is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int order = default(int);
  }

  /// <summary>
  /// Mirrors the single move response, with the id string at tag 3 replaced by a repeated list
  /// under the same tag.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchMoveResponse")]
  public class PBM3LevelBatchMoveResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, Name = @"level_id_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<string> level_id_list = new global::System.Collections.Generic.List<string>();
  }

  /// <summary>
  /// Pairs a source level_id with a new_level_id at tags 1 and 2 inside one nested message. The
  /// single copy request carries the same two values at its own tags 3 and 6.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchCopyItem")]
  public class PBM3LevelBatchCopyItem {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string level_id = "";
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"new_level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string new_level_id = "";

  }

  /// <summary>
  /// Numbers its fields differently from the single copy request: to_dir is tag 3, order is tag 4
  /// and the item list is tag 5, while the copy request uses tags 4 and 5 for to_dir and order.
  /// Code that maps one to the other must go by field, not by tag.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchCopyRequest")]
  public class PBM3LevelBatchCopyRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"to_dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string to_dir = "";

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int order = default(int);

    [global::ProtoBuf.ProtoMember(5, Name = @"copy_item_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<PBM3LevelBatchCopyItem> copy_item_list = new global::System.Collections.Generic.List<PBM3LevelBatchCopyItem>();
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelBatchCopyResponse")]
  public class PBM3LevelBatchCopyResponse {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"folder_list", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3FolderList folder_list = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    /// <summary>
    /// Although named singularly, this field is repeated. It is a readonly string list filled
    /// element by element under tag 3, and an empty list is simply absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public readonly global::System.Collections.Generic.List<string> level_id = new global::System.Collections.Generic.List<string>();
  }

  /// <summary>
  /// Uses the same four-field layout as the id-create, unlock and import requests: author, dir,
  /// desc and setting at tags 1 to 4.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelModifySyncRequest")]
  public class PBM3LevelModifySyncRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"author", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBM3LevelAuthor author = null;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string dir = "";

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelDescription desc = null;

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"setting", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public PBLevelSetting setting = null;
  }

  /// <summary>
  /// Drops the author and dir pair: account and passwd are plain strings at tags 1 and 2. An empty
  /// value of either is omitted and reads back as the empty initializer.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBEditorLoginRequest")]
  public class PBEditorLoginRequest {
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"account", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string account = "";
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"passwd", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string passwd = "";
  }
}
