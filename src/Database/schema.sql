-- The tables that the database getters, the report factory and the service read.

CREATE TABLE location (
    id integer PRIMARY KEY,
    parent_id integer REFERENCES location (id)
);

-- One row: the device whose database this is.
CREATE TABLE device_parameters (
    serial_number text NOT NULL
);

CREATE TABLE device (
    serial_number text PRIMARY KEY,
    inventory_location_id integer NOT NULL REFERENCES location (id)
);

-- customization_type holds a CustomizationTypes name, serialized_data the JSON of its widgets.
CREATE TABLE customization (
    id serial PRIMARY KEY,
    customization_type text NOT NULL,
    employee_id integer,
    location_id integer REFERENCES location (id),
    is_default boolean NOT NULL DEFAULT true,
    serialized_data text
);

-- event_id holds the event's ids as "COLUMN=id" pairs joined by ';' (see EventLogIds).
CREATE TABLE event_history (
    id serial PRIMARY KEY,
    event_id text NOT NULL,
    location_id integer NOT NULL REFERENCES location (id),
    outer_hsl_object_id integer,
    master_tool_id integer,
    component_type_id integer,
    data_query_profile_id integer,
    description text
);
