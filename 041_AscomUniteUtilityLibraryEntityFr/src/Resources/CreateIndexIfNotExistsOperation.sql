IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID(N'TableName') AND name = N'IX_ColumnName')
    CREATE INDEX [IX_ColumnName] ON TableName ([ColumnName])
GO
