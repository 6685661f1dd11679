/*
 * Enumerates the choices for CREATE TABLE options, each labelled through GlobalizedName for
 * display.
 */
using System;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.MySQL.Doe.Table
{
  // CREATE TABLE Syntax
  public enum InsertMethodEnum
  {
    /// <summary>
    /// None is the zero value and so the default for an unset field.
    /// </summary>
    [GlobalizedName("None")] None,
    [GlobalizedName("First")] First,
    [GlobalizedName("Last")] Last
  }

  /// <summary>
  /// Character type choices: ASCII, binary or Unicode.
  /// </summary>
  public enum CharType
  {
    [GlobalizedName("ASCII")] Ascii,
    [GlobalizedName("Binary")] Binary,
    [GlobalizedName("UNICODE")] Unicode
  }

  public enum RowFormatEnum
  {
    [GlobalizedName("Default")] Default,
    [GlobalizedName("Dynamic")] Dynamic,
    [GlobalizedName("Fixed")] Fixed,
    [GlobalizedName("Compressed")] Compressed
  }

  /// <summary>
  /// Referential actions for foreign-key constraints, covering the five standard ON DELETE / ON
  /// UPDATE actions.
  /// </summary>
  public enum ConstraintActionEnum
  {
    [GlobalizedName("Restrict")] Restrict,
    [GlobalizedName("Cascade")] Cascade,
    [GlobalizedName("Set Null")] SetNull,
    [GlobalizedName("No Action")] NoAction,
    [GlobalizedName("Set Default")] SetDefault
  }
}
