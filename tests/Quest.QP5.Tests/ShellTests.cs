/*
 * Tests for Shell, which splits a SQL script into chunks and pieces, formats a chunk, and maps
 * character offsets between the input and the formatted text.
 */
using System.Collections.Generic;
using System.Linq;
using Quest.QP5;
using Xunit;

public class ShellTests
{
    [Fact]
    public void ScriptSplitsIntoStatementsAndTokens()
    {
        var shell = new Shell(Language.MySQL);
        // The semicolon inside the quoted 'a;b' is not a statement end, so only the semicolon
        // after t ends the first statement.
        ChunkList chunks = shell.Chunks("select 'a;b' from t;\n-- note\ninsert into t values (1)", ParseInfoVersion.v33, ParseInfoFlag.Nil);
        var list = chunks.Cast<Chunk>().ToList();

        // The comment before a statement is a chunk of its own (a script's "-- TOAD:" commands).
        Assert.Equal(new[] { "select 'a;b' from t", "-- note", "insert into t values (1)" }, list.Select(c => c.Text));
        Assert.Equal(ChunkTypes.Comment, list[1].ChunkType);
        Assert.Equal(ChunkTypes.Statement, list[2].ChunkType);
        // Line is 1-based. The insert starts on the script's third line, after the select and the
        // comment.
        Assert.Equal(3, list[2].Line);
        Assert.Equal(";", list[0].Terminator);
        var pieces = new List<string>();
        foreach (Piece p in list[0].Pieces) pieces.Add(p.Text);
        Assert.Equal(new[] { "select", "'a;b'", "from", "t" }, pieces);
        Assert.Equal("SELECT 'a;b'\nFROM t", list[0].FormattedText(Shell.GetBuiltinFormatter()));
    }

    [Fact]
    public void PieceListEnumeratesAgainAfterForeach()
    {
        Chunk chunk = new Shell(Language.MySQL).Chunks("select a from t", ParseInfoVersion.v33, ParseInfoFlag.Nil).Cast<Chunk>().First();
        PieceList pieces = chunk.Pieces;
        // The list must still yield all four pieces once a full foreach has run over it.
        foreach (Piece p in pieces) { }
        Assert.Equal(4, pieces.Cast<Piece>().Count());
        Assert.Equal(4, pieces.Count);
    }

    [Fact]
    public void FormatterMapsOffsetsBothWays()
    {
        Chunk chunk = new Shell(Language.MySQL).Chunks("select  a   from t", ParseInfoVersion.v33, ParseInfoFlag.Nil).Cast<Chunk>().First();
        Formatter formatter = Shell.GetBuiltinFormatter();
        // FormattedText has to run before the formatter can map any offsets.
        chunk.FormattedText(formatter);
        // Input offset 12 is the F of from, after "select", two spaces, "a" and three spaces. In
        // "SELECT a\nFROM t" that F sits at offset 9.
        Assert.Equal(9, formatter.GetOffsetInput2Formatted(12));
        Assert.Equal(12, formatter.GetOffsetFormatted2Input(9));
    }
}
