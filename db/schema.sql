-- The tables that the procedures read and write. Running it again leaves an empty database with
-- its parameter rows.
DROP TABLE IF EXISTS Empresa, ComprobantesXML, FECab, Parametros;
CREATE TABLE Empresa (
	EmpresaId bigint PRIMARY KEY,
	EmpresaRUC bigint NOT NULL
);
CREATE TABLE ComprobantesXML (
	EmpresaId bigint,
	ComprobanteIDUnico char(36),
	ComprobanteProcesado smallint NOT NULL,
	ComprobanteXML text NOT NULL,
	ComprobanteAdenda text,
	ComprobanteAUXFEFechaAlta timestamp,
	ComprobanteAUXFECabID bigint,
	ComprobanteError smallint,
	ComprobanteErrorDescripcion text,
	PRIMARY KEY (EmpresaId, ComprobanteIDUnico)
);
CREATE TABLE FECab (
	EmpresaId bigint,
	FEFechaAlta date,
	FECabId bigserial,
	FECFE text NOT NULL,
	PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId)
);
CREATE TABLE Parametros (
	ParametroNombre varchar(40) PRIMARY KEY,
	ParametroValor varchar
);
INSERT INTO Parametros VALUES ('DIRECTORIOESQUEMAS', 'esquemas'), ('NAMESPACECFE', ''),
	('SobreTemp', '0'), ('DIRECTORIOCFE', 'cfe');
