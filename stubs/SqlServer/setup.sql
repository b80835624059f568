-- Part of the SQL Server stand-in: gives a PostgreSQL database what T-SQL has built in, for the statements
-- that SqlCommand.cs hands on after TSql.cs rewrote them. Run once on each database, as its owner.

-- The dbo schema first on the search path; dates read day first (CONVERT(..., 103)).
CREATE SCHEMA IF NOT EXISTS dbo;
DO $$ BEGIN
    EXECUTE format('ALTER DATABASE %I SET search_path = dbo, public', current_database());
    EXECUTE format('ALTER DATABASE %I SET datestyle = ''ISO, DMY''', current_database());
END $$;
SET search_path = dbo, public;

-- INFORMATION_SCHEMA (rewritten to tsql.*), its names compared without regard to case as SQL Server does.
CREATE EXTENSION IF NOT EXISTS citext SCHEMA public;
CREATE SCHEMA IF NOT EXISTS tsql;
CREATE OR REPLACE VIEW tsql.tables AS
    SELECT table_catalog::citext AS table_catalog, table_schema::citext AS table_schema,
           table_name::citext AS table_name, table_type::citext AS table_type
    FROM information_schema.tables;
CREATE OR REPLACE VIEW tsql.views AS
    SELECT table_catalog::citext AS table_catalog, table_schema::citext AS table_schema,
           table_name::citext AS table_name
    FROM information_schema.views;
CREATE OR REPLACE VIEW tsql.columns AS
    SELECT table_catalog::citext AS table_catalog, table_schema::citext AS table_schema,
           table_name::citext AS table_name, column_name::citext AS column_name,
           data_type::citext AS data_type, character_maximum_length
    FROM information_schema.columns;

-- Built-in functions (ISNULL is rewritten to COALESCE).
CREATE OR REPLACE FUNCTION dbo.getdate() RETURNS timestamp LANGUAGE sql STABLE
    AS 'SELECT localtimestamp(3)::timestamp';

CREATE OR REPLACE FUNCTION dbo.isnumeric(value text) RETURNS int LANGUAGE sql IMMUTABLE
    AS $$ SELECT CASE WHEN value ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END $$;

-- Bytes of a column of a table on the search path (-1 for text), NULL when there is none.
CREATE OR REPLACE FUNCTION dbo.col_length(table_name text, column_name text) RETURNS int LANGUAGE sql STABLE
    AS $$ SELECT (CASE WHEN a.attlen > 0 THEN a.attlen WHEN a.atttypmod > 4 THEN a.atttypmod - 4 ELSE -1 END)::int
          FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid
          WHERE lower(c.relname) = lower(regexp_replace(table_name, '^.*\.', '')) AND pg_table_is_visible(c.oid)
            AND lower(a.attname) = lower(column_name) AND a.attnum > 0 AND NOT a.attisdropped
          LIMIT 1 $$;

-- String concatenation with +.
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
        CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
    END IF;
END $$;
